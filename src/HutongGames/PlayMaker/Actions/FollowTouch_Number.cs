/*
 * Drags the owner object to follow the screen position in posTouch instead of the mouse. OnEnter
 * stores the offset from that point's world position with a fixed z of 10, and OnUpdate re-applies
 * it every frame. While needRotateToZero is set, Rotate turns the object upright around the mouse
 * pointer's world point and adds the shift into the offset; once the angle to the main camera
 * grows, the rotation snaps to the camera's. With Vedro set, it tests xy distance for ArrivedEvent
 * and pings Vedro's FSM each frame.
 */
using UnityEngine;
using SceneManager = UnityEngine.SceneManagement.SceneManager;
using Application = UnityEngine.Application;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Transform")]
    [Tooltip("Follow Touch (using Pavel's formula)")]
	public class FollowTouch_Number : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject to Move")]
		public FsmOwnerDefault gameObject;
        [Tooltip("PositionOfTouch")]
        public FsmVector3 posTouch;
        public FsmBool needRotateToZero = false;
        public FsmFloat speedRotate = 100f;


        [Tooltip("The GameObject Vedro")]
        public FsmGameObject Vedro;

        [RequiredField]
		[Tooltip("The GameObject Vedro")]
		public FsmGameObject cameraObj;

        Vector3 InputPosDeltaWithoutZ;
        private Vector3 sideToRotate;
        private float lastAngle;
        Camera cam;
        Transform transform;
        float PosZold;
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

            // posTouch's z goes to ScreenToWorldPoint as the distance from the camera.
            Vector3 InputPos = cam.ScreenToWorldPoint(posTouch.Value);
            PosDelta.x = transform.position.x - InputPos.x;
            PosDelta.y = transform.position.y - InputPos.y;
            // The object's z becomes the touch point's world z plus 10.
            PosDelta.z = 10f;

            InputPosDeltaWithoutZ = new Vector3(PosDelta.x, PosDelta.y, 0);

            // Chooses the axis that turns the tilt back to zero the short way.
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
            
                // The angle to the camera grew by over 0.1 degrees, so the rotation snaps to the
                // camera's and needRotateToZero is cleared.
                if (lastAngle - Quaternion.Angle(transform.rotation, Camera.main.transform.rotation) < -0.1f)
                {
                    Vector3 oldPos = transform.position;
                    transform.rotation = Camera.main.transform.rotation;
                    needRotateToZero.Value = false;
                    Vector3 DeltaPosit = transform.position - oldPos;
                    PosDelta += DeltaPosit;
                }
                else lastAngle = Quaternion.Angle(transform.rotation, Camera.main.transform.rotation);

                if (Vedro.Value != null)
                {
                    CheckRangeToFinishObj(CheckedDistanceToVedro.Value);
                    SendUpdateTimerEvent();
                }
            }

            // Leaving still depends on a left mouse button release, not on posTouch.
            if (Input.GetMouseButtonUp(0))
            {
                Fsm.Event(CustomMouseUpEvent);
                return;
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
            Vector3 InputPos = cam.ScreenToWorldPoint(posTouch.Value);
            // Re-applying PosDelta keeps the object at its grab offset from the touch point.
            transform.position = InputPos + PosDelta;
        }

        public void Rotate()
        {
            Vector3 oldPos = transform.position;
            var q = speedRotate.Value * Time.deltaTime;
            // The pivot comes from the mouse position through Camera.main, not from posTouch or
            // cam.
            Vector3 InputPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            InputPos.z = transform.position.z;
            transform.RotateAround(InputPos, sideToRotate, q);
            Vector3 DeltaPosit = transform.position - oldPos;
            // Folding the swing into PosDelta keeps the next follow step from undoing it.
            PosDelta += DeltaPosit;
        }

        private void CheckRangeToFinishObj(float distance)
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            var hero = Vedro.Value;

            // Only the x and y distance counts; both z values are set to 0.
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
