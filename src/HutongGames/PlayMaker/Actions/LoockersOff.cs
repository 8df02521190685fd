/*
 * Disables each Looker on the owner and its active descendants, then finishes at once; nothing
 * here enables them again.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Dev_UniAction")]
    public class LoockersOff : FsmStateAction
    {
        public FsmOwnerDefault owner;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(owner);

            Looker[] loockers = go.GetComponentsInChildren<Looker>();
            foreach (Looker l in loockers)
                l.enabled = false;

            Finish();
        }
    }
}
