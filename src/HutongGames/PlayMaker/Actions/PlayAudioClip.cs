/*
 * Loads Sounds/<clipName> from Resources and plays it through ScenarioUtils at the given volume
 * and speed, then sends startEvent. When finishEvent is set, it waits the clip's length before
 * sending finishEvent and finishing.
 */
using UnityEngine;
using HutongGames.PlayMaker;


namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Audio")]
    public class PlayAudioClip : FsmStateAction
    {
        public FsmString clipName;
        public FsmFloat volume = 1;
        public FsmFloat speed = 1;

        public FsmEvent startEvent;
        public FsmEvent finishEvent;
        float length;
        float time;

        public override void OnEnter()
        {
            AudioClip aClip = Resources.Load ("Sounds/" + clipName.Value) as AudioClip;
            // A missing clip finishes at once with neither event sent.
            if (aClip == null)
                Finish();
            else
            {
                length = aClip.length;
                time = 0;
                ScenarioUtils.PlaySound(aClip, volume.Value, speed.Value);
                Fsm.Event(startEvent);
                // Without finishEvent the action finishes right away, so the timer in OnUpdate
                // does not run.
                if (finishEvent == null)
                    Finish();

            }
        }

        public override void OnUpdate()
        {

            time += Time.deltaTime;

            // The wait is the clip's length as loaded, not divided by speed.
            if (time > length)
            {
                Fsm.Event(finishEvent);
                Finish();
            }

        }
    }
}
