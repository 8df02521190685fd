/*
 * Moves the owner from its position on entry to a target over a set time. It sends FinishEv and
 * finishes once that time has passed, and leaving the state early still places it on the target.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Transform")]
    public class MoveToPositionByTime : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;
        public FsmFloat Xpos;
        public FsmFloat Ypos;
        public FsmFloat Zpos;
        public FsmFloat time;
        public FsmBool X;
        public FsmBool Y;
        public FsmBool Z;
        public FsmEvent FinishEv;
        Vector3 StartPos;
        Vector3 Pos;
        float t;
        GameObject go;

        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            Pos = go.transform.position;
            // An axis changes when its value is non-zero or its flag is set; the flag lets 0 be a
            // real target.
            if (Xpos.Value != 0 || X.Value)
                Pos.x = Xpos.Value;
            if (Ypos.Value != 0 || Y.Value)
                Pos.y = Ypos.Value;
            if (Zpos.Value != 0 || Z.Value)
                Pos.z = Zpos.Value;
            t = 0;
            StartPos = go.transform.position;
        }

        public override void OnUpdate()
        {
            t += Time.deltaTime;
            // The fraction is capped at 1 so a long frame can't overshoot. With time 2 and t 0.5,
            // the object is a quarter of the way there.
            go.transform.position = StartPos + Mathf.Min(t / time.Value, 1f) * (Pos - StartPos);
            if (t > time.Value)
            {
                go.transform.position = Pos;
                Fsm.Event(FinishEv);
                Finish();
            }
        }

        /// <summary>
        /// Any exit, even one before the time elapses, leaves the object on Pos.
        /// </summary>
        public override void OnExit()
        {
            go.transform.position = Pos;
        }
    }
}
