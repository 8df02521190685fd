/*
 * Creates at most one clone of GOForInstantiate per entry while Counter is above zero, stacking
 * each clone further along z. Once Counter runs out, it raises LastInstantiate instead.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("Monster_GameObject")]
	[Tooltip("Verification Correct Number Click")]
	public class InstantiateGameObjForSecondGameAction : FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		[RequiredField]
		[Tooltip("The GameObject With All Other GObjs")]
		public FsmGameObject GOForInstantiate;
        public FsmInt NeededNum;

        public FsmInt Counter;
        public FsmVector3 StartPosition;

        public FsmEvent LastInstantiate;


        public override void OnEnter()
		{
            GameObject Obj = GOForInstantiate.Value;
            GameObject Parent = Fsm.GetOwnerDefaultTarget(gameObject);
            if (Counter.Value > 0)
            {
                GameObject Curr = GameObject.Instantiate(Obj) as GameObject;
                Curr.transform.position = StartPosition.Value;
                Curr.SetActive(true);
                // Counter and StartPosition are FSM variables, so they carry over between entries:
                // Counter 3 from z 0 gives clones at 0, 20 and 40, and the fourth entry raises
                // LastInstantiate.
                Counter.Value--;
                Vector3 vec = StartPosition.Value;
                vec.z = vec.z + 20f;
                StartPosition.Value = vec;
                // Parented after placement, so the clone keeps its world position.
                Curr.transform.parent = Parent.transform;
            }
            else
            {
                Fsm.Event(LastInstantiate);
            }



            // Finishes whether or not a clone was made.
            Finish();
        }
	

    }
}
