/*
 * Each frame spins the target clockwise about Z at spdrotate degrees per second, lowers it at
 * speed units per second and shrinks it while its x scale is positive; the action never calls
 * Finish.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Transform")]
	[Tooltip("Verification Correct Number Click")]
	public class SpeedFalling : FsmStateAction
	{

		[RequiredField]
		[Tooltip("The GameObject Clicked")]
		public FsmOwnerDefault gameObject;

		[RequiredField]
		[Tooltip("SpeedFalling")]
		public FsmFloat speed;

		[RequiredField]
		[Tooltip("SpeedFalling")]
		public FsmFloat spdrotate;

		private GameObject go;

		public override void OnEnter()
		{
			
			go = Fsm.GetOwnerDefaultTarget(gameObject);
		}

		public override void OnUpdate()
		{
			go.transform.Rotate(-Vector3.forward*spdrotate.Value*Time.deltaTime);
			go.transform.position-=new Vector3(0,speed.Value*Time.deltaTime,0);
			if (go.transform.localScale.x>0){
				// Multiplying by 1 - dt/2 each frame shrinks the scale roughly exponentially, to
				// about 0.61 after one second.
				go.transform.localScale*=1-Time.deltaTime/2;
				}
		}

	}
}
