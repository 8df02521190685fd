/*
 * Looks among the children of ParentShadow for one that has ParentGO's name and lies within
 * Distance of the owner in XY. The first match in child order is stored and CorrectShadowFounded
 * is sent; otherwise Not is sent.
 */
using UnityEngine;
using HutongGames.PlayMaker;



namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_GameObject")]
    public class PickShadowEventScript : FsmStateAction
    {
        [RequiredField] //This attribute causes the owner field to be marked if there is no value.
        public FsmOwnerDefault gameObject;

        public FsmGameObject ParentShadow;
        public FsmGameObject ParentGO;

        public FsmGameObject store;
        public FsmFloat Distance;

        public FsmEvent CorrectShadowFounded;
        public FsmEvent Not;

        


        public override void OnEnter()
        {
            GameObject gOwnerMouse = Fsm.GetOwnerDefaultTarget(gameObject);

            GameObject go = ParentShadow.Value;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                GameObject item = go.transform.GetChild(i).gameObject;

                // Children named differently from ParentGO are skipped at any distance, and the
                // distance limit is exclusive.
                if (item.name == ParentGO.Value.name)
                    if (range(item.transform.position - gOwnerMouse.transform.position) < Distance.Value)
                    {
                        store.Value = item;
                        Fsm.Event(CorrectShadowFounded);
                        Finish();
                        return;
                    }

            }

            // On a miss, store keeps its previous value.
            Fsm.Event(Not);

            Finish();

        }
        /// <summary>
        /// A 2D length that ignores z, so depth offsets don't matter. An offset of (3, 4, 50) gives
        /// 5.
        /// </summary>
        public float range(Vector3 V)
        {
            return Mathf.Sqrt(V.x * V.x + V.y * V.y);
        }

    }
}
