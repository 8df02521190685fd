/*
 * Drops the owner object at a steady speed each frame and raises events based on its position:
 * EndFalling below MinY, and ArrivedEvent when within CheckedDistanceToVedro of Vedro in the xy
 * plane. OnEnter also checks range once and raises ToOtpolzaniye if the object already starts
 * below MinYOtpuskaniye. The action never finishes on its own, so the FSM leaves only through
 * these events.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
    
	[ActionCategory("Monster_Transform")]
	[Tooltip("Verification Correct Number Click")]
	public class KlyaksaFalling : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject Clicked")]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		[Tooltip("SpeedFalling")]
		public FsmFloat speed;

		[RequiredField]
		[Tooltip("Limit Y")]
		public FsmFloat MinY;


		public FsmGameObject Vedro;

		public FsmEvent ArrivedEvent;

        public FsmEvent EndFalling; 
        public FsmEvent ToOtpolzaniye;

        /// <summary>
        /// Threshold for the xy distance to Vedro; closer than this raises ArrivedEvent.
        /// </summary>
        public FsmFloat CheckedDistanceToVedro;


        public FsmFloat MinYOtpuskaniye;

        GameObject go;

		public override void OnEnter()
		{
            go = Fsm.GetOwnerDefaultTarget(gameObject);
            CheckRangeToFinishObj(CheckedDistanceToVedro.Value);
            if (go.transform.position.y < MinYOtpuskaniye.Value) Fsm.Event(ToOtpolzaniye);
        }


        public override void OnUpdate()
		{
            // speed is in units per second: 5 at 0.02 s per frame drops the object 0.1 per frame.
            go.transform.position -= new Vector3(0, speed.Value * Time.deltaTime, 0);

            // Checked after the move, and the range test below still runs in the same frame.
            if (go.transform.position.y < MinY.Value)
            {
                Fsm.Event(EndFalling);
            }

            CheckRangeToFinishObj(CheckedDistanceToVedro.Value);
        }

        private void CheckRangeToFinishObj(float distance)
        {
            var go = Fsm.GetOwnerDefaultTarget(gameObject);
            var hero = Vedro.Value;

            // Vedro must hold an object. z is dropped, so only the x and y distance is compared
            // with the threshold.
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
