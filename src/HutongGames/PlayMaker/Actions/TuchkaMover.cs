/*
 * Moves the target on a Lissajous path: X and Y follow cosines with half-periods TX and TY seconds
 * and amplitudes XRange and YRange. StartPos is shifted back by the ranges, so at time 0 the
 * target sits at its entry position.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Transform")]
	[Tooltip("Verification Correct Number Click")]
	public class TuchkaMover : FsmStateAction
	{

		[RequiredField]
		[Tooltip("The GameObject Clicked")]
		public FsmOwnerDefault gameObject;

		public FsmFloat XRange;

		public FsmFloat YRange;

		public FsmFloat time;

		
		public FsmFloat TX;
		
		public FsmFloat TY;



		private Vector3 StartPos;

		private Vector3 Pos;

		public FsmVector3 storeStartPos;

		private GameObject go;

		public override void OnEnter()
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			StartPos=go.transform.position-new Vector3(XRange.Value,YRange.Value,0);
			storeStartPos.Value=go.transform.position;

		}

		public override void OnUpdate()
		{
			// time is an FSM variable advanced here and not reset on enter, so re-entry continues
			// the path.
			time.Value+=Time.deltaTime;
			float Y=YRange.Value*Mathf.Cos(time.Value*Mathf.PI/TY.Value);
			float X=XRange.Value*Mathf.Cos(time.Value*Mathf.PI/TX.Value);
			Pos=StartPos+new Vector3(X,Y,0);
			go.transform.position=Pos;
		}

	}
}
