/*
 * Bounces the owner inside a box. Each frame it moves by XSpeed and YSpeed, applies gravity g to
 * YSpeed, and reverses a speed by a random factor when the object crosses the floor or a side
 * wall. OnEnter puts the start inside the box and loads the speeds from XSpeedv and YSpeedv.
 * OnExit writes them back so a later entry continues the motion, and rightLeft toggles on each
 * wall bounce.
 */
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker.Actions
{
    [ActionCategory("Monster_Transform")]
    public class MoverForSecondGame : FsmStateAction
    {
        [RequiredField] //This attribute causes the owner field to be marked if there is no value.
        [Tooltip("The GameObject With All Other GObjs")]
        public FsmOwnerDefault gameObject;
        public FsmVector2 MinSpeed;
        public FsmVector2 MaxSpeed;
        public FsmVector2 MinPosition;
        public FsmVector2 MaxPosition;
        public FsmFloat g;
        public FsmFloat XSpeedv;
        public FsmFloat YSpeedv;
        public FsmBool rightLeft = true;

        /// <summary>
        /// Last frame's position. The crossing tests compare it with the new position, so a bounce
        /// happens only on the frame a boundary is crossed.
        /// </summary>
        Vector3 LastPosition;
        GameObject go;
        float XSpeed;
        float YSpeed;

        public override void OnEnter()
        {
            XSpeed = XSpeedv.Value;
            YSpeed  = YSpeedv.Value;
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            Vector3 pos = go.transform.position;
            // A start outside the box is moved 1 unit inside the floor or the side wall.
            if (pos.y < MinPosition.Value.y)
                pos.y = MinPosition.Value.y + 1;
            if (pos.x > MaxPosition.Value.x)
                pos.x = MaxPosition.Value.x - 1;
            if (pos.x < MinPosition.Value.x)
                pos.x = MinPosition.Value.x + 1;
            LastPosition = pos;
            go.transform.position = pos;

            // When rightLeft is false and the start is within 5 units of the floor, the horizontal
            // direction is reversed.
            if (rightLeft.Value == false)
            {
                if (Mathf.Abs(pos.y - MinPosition.Value.y) < 5)
                    XSpeed = -XSpeed;
            }

        }

        public override void OnUpdate()
        {
            float t = Time.deltaTime;

            Vector3 newPos = LastPosition;
            newPos.x += XSpeed * t;
            newPos.y += YSpeed * t;
            YSpeed -= g.Value * t;
            // The floor test needs the previous position above the floor, so an object already
            // below it keeps falling without a bounce.
            if (LastPosition.y > MinPosition.Value.y)
            {
                if (newPos.y < MinPosition.Value.y)
                {
                    YSpeed = -YSpeed;
                    // The factor lies in [0.8, 1.25]. A fall at -10 becomes 10, then 8 to 12.5,
                    // then is clamped to the MinSpeed.y to MaxSpeed.y range.
                    YSpeed *= 0.8f + Random.value * 0.45f;
                    if (YSpeed > MaxSpeed.Value.y)
                        YSpeed = MaxSpeed.Value.y;
                    if (YSpeed < MinSpeed.Value.y)
                        YSpeed = MinSpeed.Value.y;
                }
            }
            // At the left wall the speed is reversed before the clamp, so the MinSpeed.x to
            // MaxSpeed.x range limits the new rightward speed.
            if (LastPosition.x > MinPosition.Value.x)
            {
                if (newPos.x < MinPosition.Value.x)
                {
                    XSpeed = -XSpeed;
                    XSpeed *= 0.8f + Random.value * 0.45f;
                    if (XSpeed > MaxSpeed.Value.x)
                        XSpeed = MaxSpeed.Value.x;
                    if (XSpeed < MinSpeed.Value.x)
                        XSpeed = MinSpeed.Value.x;
                    rightLeft.Value = !rightLeft.Value;
                }
            }
            if (LastPosition.x < MaxPosition.Value.x)
            {
                // At the right wall the speed is clamped while still positive and reversed
                // afterward, so it ends between -MaxSpeed.x and -MinSpeed.x.
                if (newPos.x > MaxPosition.Value.x)
                {
                    XSpeed *= 0.8f + Random.value * 0.45f;
                    if (XSpeed > MaxSpeed.Value.x)
                        XSpeed = MaxSpeed.Value.x;
                    if (XSpeed < MinSpeed.Value.x)
                        XSpeed = MinSpeed.Value.x;
                    XSpeed = -XSpeed;
                    rightLeft.Value = !rightLeft.Value;


                }


            }

            // The new position is used as computed even on a bounce frame, so the object can stay
            // past a boundary for that frame.
            go.transform.position = newPos;
            LastPosition = newPos;
        }

        public override void OnExit()
        {
            XSpeedv.Value = XSpeed;
            YSpeedv.Value = YSpeed;
        }
    }
}
