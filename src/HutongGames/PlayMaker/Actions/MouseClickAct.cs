/*
 * Plays the Sounds/Click clip through ScenarioUtils and can restart the bounce animation on the
 * owner's parent, then finishes.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_GameObject")]
    public class MouseClickAct : FsmStateAction
    {
        public FsmOwnerDefault owner;
        public FsmBool NeedToBounce;

        public override void OnEnter()
        {
            GameObject go = Fsm.GetOwnerDefaultTarget(owner);

            AudioClip clip = Resources.Load("Sounds/Click") as AudioClip;
            // No click sounds during the first second after a level loads.
            if (clip != null && Time.timeSinceLevelLoad > 1)
                ScenarioUtils.PlaySound(clip);

            // With NeedToBounce set, the owner needs a parent. The animation restarts only if it
            // is not already playing.
            if (go != null && NeedToBounce.Value && go.transform.parent.GetComponent<Animation>() != null && !go.transform.parent.GetComponent<Animation>().isPlaying)
                go.transform.parent.GetComponent<Animation>().Play();
            

            Finish();

        }
    }
}
