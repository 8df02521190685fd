/*
 * Flies the owner as a projectile and spins it about the view axis. Each frame it moves by Xspd
 * and Yspd, pulls Yspd down by Gravity and counts TimeForFly down. It sends timerEvent once
 * TimeForFly drops below zero.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Transform")]
	public class Mover4Firework : FsmStateAction
	{
		[RequiredField] //This attribute causes the owner field to be marked if there is no value.
		public FsmOwnerDefault gameObject;
		public FsmFloat Gravity;
		public FsmFloat Xspd;
		public FsmFloat Yspd;
		public FsmFloat TimeForFly;
		public FsmFloat spdrotate;
		public FsmEvent timerEvent;

		float zp;
		GameObject go;

		public override void OnEnter()
		{
			go = Fsm.GetOwnerDefaultTarget (gameObject);
			// The entry z is kept for the whole flight.
			zp = go.transform.position.z;
		}

		public override void OnUpdate ()
		{
				var pos = go.transform.position;

				float x = pos.x;
				float y = pos.y;
				float sx = Xspd.Value;
				float sy = Yspd.Value;
				float t = Time.deltaTime;
				// TimeForFly and Yspd are FSM variables written in place, so their new values stay
				// after the state ends.
				TimeForFly.Value -= t;
				x += sx * t;
				y += sy * t;
				// Gravity is applied after the move, so each step uses the vertical speed from
				// before this frame.
				Yspd.Value -= Gravity.Value * t;



				pos = new Vector3 (x, y, zp);
				go.transform.position = pos;
				go.transform.Rotate (Vector3.back, spdrotate.Value * Time.deltaTime);
				if (TimeForFly.Value < 0)
				{
					Fsm.Event(timerEvent);
				}
		}
	}
}
