/*
 * Splits speed spd into X and Y parts aimed from the owner toward point in the XY plane, ignoring
 * depth; an offset of (3,4) with spd 10 gives Xspd 6 and Yspd 8.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_GameObject")]
	public class RandomSpeed4Firework : FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;

		public FsmVector3 point;

		public FsmFloat spd;

		public FsmFloat Xspd;

		public FsmFloat Yspd;

		public override void OnEnter()
		{
			
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			
			Vector3 pos= go.transform.position;
			Vector3 xy0 =point.Value;
			xy0 -= pos;
			xy0.z=0;
			float v=spd.Value;
			float h = xy0.x;
			float w = xy0.y;
			
			// When point shares the owner's XY position, size is 0 and both results become NaN.
			float size = Mathf.Sqrt(h * h + w * w);
			
			float xSpeed = v * h / size;
			float ySpeed = v * w / size;

			Xspd.Value=xSpeed;
			Yspd.Value=ySpeed;



			Finish();

		}
		
	}
}
