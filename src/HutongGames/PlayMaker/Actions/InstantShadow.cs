/*
 * Creates one clone of GOForInstantiate per entry at StartPosition, parents it under the owner,
 * and advances StartPosition for the next clone before finishing.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_GameObject")]
	[Tooltip("Verification Correct Number Click")]
	public class InstantShadow : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject With All Other GObjs")]
		public FsmOwnerDefault gameObject;
        public FsmGameObject GOForInstantiate;
        public FsmInt NeededNum;
        public FsmInt Counter;
        public FsmVector3 StartPosition;
        public FsmVector3 scale;

        public FsmFloat Distance;
        public FsmBool isSdvig = false;

        public override void OnEnter()
		{
            GameObject Obj = GOForInstantiate.Value;
            GameObject parent = Fsm.GetOwnerDefaultTarget(gameObject);

            GameObject Curr = GameObject.Instantiate(Obj) as GameObject;
            Curr.transform.position = StartPosition.Value;
            // The name is NeededNum minus Counter followed by thShadow; NeededNum 6 and Counter 4
            // give 2thShadow.
            Curr.name = string.Empty + (NeededNum.Value - Counter.Value) + "thShadow";
            Curr.transform.parent = parent.transform;
            // Set after parenting, so the scale is relative to the owner.
            Curr.transform.localScale = scale.Value;
            Curr.SetActive(true);

            StartPosition.Value += new Vector3(Distance.Value, 0, 0);
            // Happens only once, since isSdvig then stays true. With NeededNum 6 and Distance 2,
            // it fires when Counter is below 4 and moves the next spot back 6 in x and down 2 in
            // y, using integer division.
            if (NeededNum.Value > 3 && Counter.Value < NeededNum.Value / 2 + 1 && !isSdvig.Value)
            {
                StartPosition.Value -= new Vector3(Distance.Value * ((NeededNum.Value - 1) / 2 + 1), Distance.Value, 0);
                isSdvig.Value = true;
            }
            Finish();
        }

    }
}
