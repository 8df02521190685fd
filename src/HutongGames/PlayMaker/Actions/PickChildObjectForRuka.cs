/*
 * Searches the children of ParentGObj from last to first for one whose world y lies strictly
 * between MinY and MaxY. A match is stored in ValidGObj and "ValidGObjFounded" is sent; otherwise
 * "NoValidGameObj" is sent.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_GameObject")]
	[Tooltip("Verification Correct Number Click")]
	public class PickChildObjectForRuka : FsmStateAction
	{


		[Tooltip("ParentGObj")]
		[RequiredField]
		public FsmGameObject ParentGObj;

		[Tooltip("Limit Y")]
		[RequiredField]
		public FsmFloat MaxY;
		public FsmFloat MinY;

		public FsmGameObject ValidGObj;


        
		public override void OnEnter ()
		{

			GameObject go = ParentGObj.Value;
			int a = go.transform.childCount;
			float tempFloat;


            if (a > 0)
                {
					// The search stops at the first match, so the match with the highest index
					// wins.
					while (a > 0) {
                    a--;
                    GameObject b = go.transform.GetChild(a).gameObject;
                    tempFloat = b.transform.position.y;
                    if (tempFloat > MinY.Value && tempFloat < MaxY.Value) {
                        ValidGObj.Value = b;
                        Fsm.Event("ValidGObjFounded");
                        return;
                    }
                }
            }
            // ValidGObj keeps its previous value when no child matches, including when there are
            // no children.
            Fsm.Event("NoValidGameObj");


		}


	}
}
