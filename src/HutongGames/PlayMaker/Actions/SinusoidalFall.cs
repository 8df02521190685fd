/*
 * Moves the target every frame, falling at speedY while swaying sideways with speedX plus
 * amplitude times sin(Time.time times period plus phase). Both steps are scaled by deltaTime times
 * time_scale, so with the default of 60, speeds count per sixtieth of a second.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Transform")]
	[Tooltip("Sinusoidal fall (using Evrania's formula)")]
	public class SinusoidalFall : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject to Move")]
		public FsmOwnerDefault gameObject;

		public FsmFloat speedX;
		public FsmFloat speedY;
		public FsmFloat amplitude;
		public FsmFloat period;

		public FsmFloat phase;
		public FsmFloat time_scale;

		public override void Reset()
		{
			gameObject = null;
			speedX = 0;
			speedY = -1;
			amplitude = 1;
			period = 1;
			phase = 0;
			time_scale = 60;
		}

		public override void OnUpdate()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if(go == null)
				return;

			Vector3 pos = go.transform.position;

			float time_delta = Time.deltaTime * time_scale.Value;

			float cur_time = Time.time;
			// Because the phase comes from Time.time, objects with equal period and phase sway in
			// step; period 1 gives one full sway about every 6.28 seconds.
			float cur_phase = cur_time * period.Value + phase.Value;

			float shift = amplitude.Value * Mathf.Sin(cur_phase);

			pos.x += (speedX.Value + shift) * time_delta;
			pos.y += speedY.Value * time_delta;

			go.transform.position = pos;
		}
	}
}
