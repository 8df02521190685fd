/*
 * Drags the owner object with the mouse. OnEnter stores the offset from the pointer's world point
 * to the object, taking z from DistanceToCamera, and OnUpdate re-applies that offset each frame
 * from Input.mousePosition. While needRotateToZero is set, the object turns upright around the
 * pointer and the shift is folded into the offset; once the angle to the main camera grows, the
 * rotation snaps to the camera's. With Vedro set, it checks xy distance for ArrivedEvent and pings
 * Vedro's FSM each frame. OnExit can restore the entry depth and can move the object to a
 * camera-relative depth, reporting its previous z in floatToSA.
 */
using UnityEngine;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using Application = UnityEngine.Application;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Transform")]
	[Tooltip("Follow mouse (using Pavel's formula)")]
	public class FollowMouse_Number : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject to Move")]
		public FsmOwnerDefault gameObject;
        public FsmBool needRotateToZero = false;
        public FsmBool needToReturnByZ = false;
        public FsmFloat speedRotate = 100f;
        /// <summary>
        /// When true, OnExit writes the current z to floatToSA and then places the object
        /// DistanceToCamera beyond the camera's z.
        /// </summary>
        public FsmBool needToSpeshialAction = false;


        [Tooltip("The GameObject Vedro")]
        public FsmGameObject Vedro;

        [RequiredField]
		[Tooltip("The GameObject Vedro")]
		public FsmGameObject cameraObj;

        /// <summary>
        /// Used twice: as the z of the grab offset while following, and as the camera-relative
        /// depth set in OnExit.
        /// </summary>
        public FsmFloat DistanceToCamera = 8000f;

        Vector3 InputPosDeltaWithoutZ;
        private Vector3 sideToRotate;
        private float lastAngle;
        Camera cam;
        Transform transform;
        /// <summary>
        /// Depth the object had on entry; OnExit restores it when needToReturnByZ is set.
        /// </summary>
        float PosZold;
        Vector3 PosDelta;

        public FsmEvent CustomMouseUpEvent;

        public FsmEvent ArrivedEvent;

        public FsmFloat CheckedDistanceToVedro;

        public FsmFloat floatToSA;

        public override void OnEnter()
		{
            if (cameraObj.Value == null)
            {
                return;
            }

            cam = cameraObj.Value.GetComponent<Camera>();
			var go = Fsm.GetOwnerDefaultTarget(gameObject);
			if (go == null)
			{
				return;;
			}
			transform = go.transform;

            PosZold = transform.position.z;

            Vector3 InputPos = cam.ScreenToWorldPoint(Input.mousePosition);
            PosDelta.x = transform.position.x - InputPos.x;
            PosDelta.y = transform.position.y - InputPos.y;
            // The object's z becomes the pointer point's world z plus DistanceToCamera, 8000 by
            // default.
            PosDelta.z = DistanceToCamera.Value;

            InputPosDeltaWithoutZ = new Vector3(PosDelta.x, PosDelta.y, 0);

            // Axis for turning the short way back to zero tilt: 350 degrees uses forward, 10
            // degrees uses back.
            if (transform.rotation.eulerAngles.z > 180)
            {
                sideToRotate = Vector3.forward;
            }
            else
            {
                sideToRotate = Vector3.back;
            }
            lastAngle = Quaternion.Angle(transform.rotation, Camera.main.transform.rotation);
        }

		public override void OnUpdate()
		{
            FollowMouse();
            // The rest needs the object that OnEnter found.
            if (transform != null)
            {
                if (needRotateToZero.Value)
                {
                    Rotate();
                }

                // A growth of more than 0.1 degrees means the turn overshot, so the rotation snaps
                // to the camera's and turning stops.
                if (lastAngle - Quaternion.Angle(transform.rotation, Camera.main.transform.rotation) < -0.1f)
                {
                    Vector3 oldPos = transform.position;
                    transform.rotation = Camera.main.transform.rotation;
                    needRotateToZero.Value = false;
                    Vector3 DeltaPosit = transform.position - oldPos;
                    PosDelta += DeltaPosit;
                }
                else lastAngle = Quaternion.Angle(transform.rotation, Camera.main.transform.rotation);

                // Repeats every frame while in range, so ArrivedEvent and UpdateTimer keep firing.
                if (Vedro.Value != null)
                {
                    CheckRangeToFinishObj(CheckedDistanceToVedro.Value);
                    SendUpdateTimerEvent();
                }
            }

            // Only a release in this frame counts; entering with the button already up keeps
            // following until the next release.
            if (Input.GetMouseButtonUp(0))
            {
                Fsm.Event(CustomMouseUpEvent);
                return;
            }
        }

        public override void OnExit()
        {
            if (needToReturnByZ.Value)
            {
                var go = Fsm.GetOwnerDefaultTarget(gameObject);
                Vector3 pos = go.transform.position;
                pos.z = PosZold;
                go.transform.position = pos;
            }
            // Runs after the restore above, so with both flags set floatToSA receives PosZold
            // rather than the depth used while following.
            if (needToSpeshialAction.Value)
            {
                var go = Fsm.GetOwnerDefaultTarget(gameObject);
                Vector3 pos = go.transform.position;
                floatToSA.Value = pos.z;
                // Example: a camera at z -10000 with DistanceToCamera 8000 gives z -2000.
                pos.z = cameraObj.Value.transform.position.z + DistanceToCamera.Value;
                go.transform.position = pos;
            }
        }

        private void SendUpdateTimerEvent()
        {
            PlayMakerFSM timerFSM = Vedro.Value.GetComponent<PlayMakerFSM>();
            if (timerFSM)
            {
                timerFSM.SendEvent("UpdateTimer");
            }
        }

        private void FollowMouse()
        {
            if (cam == null)
            {
                Debug.Log("cam == null");
                return;
            }

            if (transform == null)
            {
                Debug.Log("transform == null");
                return;
            }
            Vector3 InputPos = cam.ScreenToWorldPoint(Input.mousePosition);
            // Pointer point plus PosDelta keeps the grab offset, so the object does not jump under
            // the pointer.
            transform.position = InputPos + PosDelta;
        }

        public void Rotate()
        {
            Vector3 oldPos = transform.position;
            var q = speedRotate.Value * Time.deltaTime;
            Vector3 InputPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            InputPos.z = transform.position.z;
            transform.RotateAround(InputPos, sideToRotate, q);
            Vector3 DeltaPosit = transform.position - oldPos;
            // Folding the swing into PosDelta keeps FollowMouse from undoing the turn.
            PosDelta += DeltaPosit;
        }

        private void CheckRangeToFinishObj(float distance)
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            var hero = Vedro.Value;

            // z is dropped, so only the x and y distance counts toward the threshold.
            Vector3 sourcePos = go.transform.position;
            sourcePos = new Vector3(sourcePos.x, sourcePos.y, 0f);
            Vector3 targetPos = hero.transform.position;
            targetPos = new Vector3(targetPos.x, targetPos.y, 0f);

            if (Vector3.Distance(sourcePos, targetPos) < distance)
            {
                Fsm.Event(ArrivedEvent);
            }
        }

    }
}
