/*
 * Points each Looker found under the Vedro object, including one on Vedro itself, at the owner's
 * transform, then finishes in the same frame.
 */
using UnityEngine;
using HutongGames.PlayMaker;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_GameObject")]
    [Tooltip("Verification Correct Number Click")]
    public class LoockerControl : FsmStateAction
    {
        [RequiredField]
        [Tooltip("The GameObject Clicked")]
        public FsmOwnerDefault gameObject;
        public FsmGameObject Vedro;
        GameObject go;

        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            // The no-argument overload skips inactive objects, so Lookers on hidden children keep
            // their old target.
            Looker[] loockers = Vedro.Value.GetComponentsInChildren <Looker> ();
            foreach (Looker item in loockers)
                item.lookObject = go.transform;

            Finish ();
        }



    }
}
