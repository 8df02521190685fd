/*
 * Clones four numbered objects from parentForAllNums, for numbers neededNum-1 through neededNum+2
 * wrapped into 1..10. Each clone is activated and attached under a fixed nested child of one of
 * the owner's first four children, with its local scale and position reset.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_GameObject")]
	public class ZapolneniyeGorkiAtStart : FsmStateAction
	{

		public FsmOwnerDefault owner;

		public FsmGameObject parentForAllNums;

		public FsmInt neededNum;

		private GameObject go;
						
		
		public override void OnEnter() {
			int num=neededNum.Value;
			
			go = Fsm.GetOwnerDefaultTarget(owner);

			for (int i=num-1; i<num+3; i++)

			{
				// Wrap example: neededNum 1 gives 10, 1, 2, 3 and neededNum 10 gives 9, 10, 1, 2;
				// adding 10 keeps i -1 non-negative.
				int tempInt=(i+10)%10;
				
				if (tempInt==0) {
					tempInt=10;
				}
				
				string tempStr=string.Empty+tempInt+"_PERS_CONTROL"; 
				
				GameObject tempGObj=parentForAllNums.Value.FindChild(tempStr);
				tempGObj=Object.Instantiate(tempGObj) as GameObject;
				tempGObj.SetActive(true);
				// The slot index runs 0..3 and picks the owner's child, whose
				// GetChild(0).GetChild(4) must exist.
				tempInt=i-num+1;

				Transform tempTransform=go.transform.GetChild(tempInt).GetChild(0).GetChild(4);
				tempGObj.transform.parent=tempTransform;
				tempGObj.transform.localScale=Vector3.one;
				tempGObj.transform.localPosition=Vector3.zero;
				// Setting transform.parent keeps the clone's world rotation, so it is copied from
				// the parent explicitly.
				tempGObj.transform.rotation=tempGObj.transform.parent.rotation;
			}
			Finish();
		}
	}
}
