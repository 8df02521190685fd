/*
 * Moves the owner in a straight line to a target at a constant speed, then places it exactly on
 * the target and sends FinishEv. OnEnter fixes the target and travel time, and OnUpdate
 * interpolates by elapsed time.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Transform")]
    public class MoveToPosBySpeed : FsmStateAction
    {
        [RequiredField]
        public FsmOwnerDefault gameObject;
        public FsmFloat Xpos;
        public FsmFloat Ypos;
        public FsmFloat Zpos;
        public FsmFloat speed;
        public FsmEvent FinishEv;
        Vector3 StartPos;
        Vector3 Pos;
        float t;
        float time;
        GameObject go;

        /// <summary>
        /// Euclidean length of A, the same value as A.magnitude.
        /// </summary>
        public float range(Vector3 A)
        {
            return Mathf.Sqrt(A.x * A.x + A.y * A.y + A.z * A.z);
        }

        public override void OnEnter()
        {
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            Pos = go.transform.position;
            // A zero coordinate keeps the owner's current one, so exactly 0 can't be chosen as a
            // target on these axes.
            if (Xpos.Value != 0)
                Pos.x = Xpos.Value;
            if (Ypos.Value != 0)
                Pos.y = Ypos.Value;
            if (Zpos.Value != 0)
                Pos.z = Zpos.Value;
            StartPos = go.transform.position;
            // For example, a distance of 10 at speed 4 gives a travel time of 2.5 s.
            time = range(Pos - StartPos) / speed.Value;
            t = 0;
        }

        public override void OnUpdate()
        {
            t += Time.deltaTime;

            go.transform.position = StartPos + (t / time) * (Pos - StartPos);
            // The last step can pass the target, so the position is set to Pos exactly before the
            // event.
            if (t > time)
            {
                go.transform.position = Pos;
                Fsm.Event(FinishEv);
            }
        }
    }
}
