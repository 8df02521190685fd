/*
 * Drags the owner object with the pointer while the state is active. OnEnter records the offset
 * from the pointer's world point to the object, and each OnUpdate puts the object back at that
 * offset from the current pointer. Rotate can turn the object back toward an upright tilt around
 * the pointer, and the rotation snaps to the main camera's once the angle starts growing. While
 * Vedro is set, each frame tests the xy distance to Vedro and pings Vedro's FSM. Release raises
 * CustomMouseUpEvent, and OnExit can push the object to a randomised depth.
 */
using System;
using UnityEngine;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using Application = UnityEngine.Application;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Transform")]
	[Tooltip("Follow mouse (using Pavel's formula)")]
	public class FollowMouse_Klyaksa : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject to Move")]
		public FsmOwnerDefault gameObject;
        /// <summary>
        /// While true, OnUpdate calls Rotate every frame, until the snap to the main camera's
        /// rotation sets it back to false.
        /// </summary>
        public FsmBool needRotateToZero = false;
        public FsmBool needToReturnByZ = false;
        /// <summary>
        /// Degrees per second for Rotate; 100 at 0.02 s per frame turns the object 2 degrees.
        /// </summary>
        public FsmFloat speedRotate = 100f;

        [Tooltip("The GameObject Vedro")]
        public FsmGameObject Vedro;

        [RequiredField]
		[Tooltip("The GameObject Vedro")]
		public FsmGameObject cameraObj;

        public FsmFloat DistanceToCamera = 8000f;

        Vector3 InputPosDeltaWithoutZ;
        private Vector3 sideToRotate;
        /// <summary>
        /// Angle to the main camera's rotation from the previous frame; OnUpdate compares against
        /// it to notice when the turn overshoots.
        /// </summary>
        private float lastAngle;
        Camera cam;
        Transform transform;
        float PosZold;
        /// <summary>
        /// Added to the pointer's world point every frame. OnEnter sets x and y from the grab and
        /// fixes z, and Rotate adds the shift each turn causes.
        /// </summary>
        Vector3 PosDelta;

        public FsmEvent CustomMouseUpEvent;

        public FsmEvent ArrivedEvent;

        public FsmFloat CheckedDistanceToVedro;

        public override void Reset()
		{
			gameObject = null;
            cameraObj = null;
        }

		public override void OnEnter()
		{
            // Without a camera, cam and transform stay unset, so FollowMouse only logs and the
            // rest of OnUpdate is skipped.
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

            Vector3 InputPos = cam.ScreenToWorldPoint(InputMT.mousePosition);
            PosDelta.x = transform.position.x - InputPos.x;
            PosDelta.y = transform.position.y - InputPos.y;
            // Fixed depth: the object's z becomes the pointer point's world z plus 4000, whatever
            // depth it had before.
            PosDelta.z = 4000f;

            InputPosDeltaWithoutZ = new Vector3(PosDelta.x, PosDelta.y, 0);

            // Picks the axis that brings the tilt back to zero the short way: 350 degrees uses
            // forward and climbs toward 360, while 10 degrees uses back and falls toward 0.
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

                // The angle to the main camera grew by more than 0.1 degrees since the last frame,
                // so the turn has passed its goal. The object is snapped to the camera's rotation
                // and turning stops.
                if (lastAngle - Quaternion.Angle(transform.rotation, Camera.main.transform.rotation) < -0.1f)
                {
                    Vector3 oldPos = transform.position;
                    transform.rotation = Camera.main.transform.rotation;
                    needRotateToZero.Value = false;
                    Vector3 DeltaPosit = transform.position - oldPos;
                    PosDelta += DeltaPosit;
                }
                else lastAngle = Quaternion.Angle(transform.rotation, Camera.main.transform.rotation);

                // Runs every frame while Vedro is set, so ArrivedEvent and UpdateTimer repeat for
                // as long as the object stays in range.
                if (Vedro.Value != null)
                {
                    CheckRangeToFinishObj(CheckedDistanceToVedro.Value);
                    SendUpdateTimerEvent();
                }
            }

            // Fires when InputMT reports the button released this frame or not held at all, so
            // entering without the button down leaves on the first frame.
            if (InputMT.GetMouseButtonUp(0) || !InputMT.GetMouseButton(0))
            {
                Fsm.Event(CustomMouseUpEvent);
                return;
            }
        }

        public override void OnExit()
        {
            if (needToReturnByZ.Value)
            {
                Vector3 pos = transform.position;
                // Random.Range with ints excludes 20, so 0 to 1900 is subtracted in steps of 100.
                // With DistanceToCamera 8000 the depth lands between -2000 and -3900.
                pos.z = -10000f + DistanceToCamera.Value - UnityEngine.Random.Range(0,20)*100;
                transform.position = pos;
            }
        }

        private void SendUpdateTimerEvent()
        {
            // Only the first PlayMakerFSM on Vedro gets UpdateTimer; without one, nothing is sent.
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
            Vector3 InputPos = cam.ScreenToWorldPoint(InputMT.mousePosition);
            transform.position = InputPos + PosDelta;
        }

        public void Rotate()
        {
            Vector3 oldPos = transform.position;
            var q = speedRotate.Value * Time.deltaTime;
            // The pivot is the pointer's point at the object's own depth, so the object swings
            // around the pointer in the xy plane.
            Vector3 InputPos = Camera.main.ScreenToWorldPoint(InputMT.mousePosition);
            InputPos.z = transform.position.z;
            transform.RotateAround(InputPos, sideToRotate, q);
            // Adding the swing to PosDelta keeps the next FollowMouse from undoing it.
            Vector3 DeltaPosit = transform.position - oldPos;
            PosDelta += DeltaPosit;
        }

        private void CheckRangeToFinishObj(float distance)
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            var hero = Vedro.Value;

            // Both positions are flattened to z 0: an object at (3,4,500) and Vedro at (0,0,-10)
            // are 5 apart, which raises ArrivedEvent when the threshold is above 5.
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
