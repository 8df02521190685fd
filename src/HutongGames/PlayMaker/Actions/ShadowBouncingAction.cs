/*
 * Animates a two-hop bounce lasting time seconds. Each frame sets the owner's scale and its shadow
 * caster's DistanceToPlane by blending from the start values toward the max values. On entry, the
 * owner is pushed to z -2000. At the end, the start values and the entry position are restored and
 * FinishEvent is sent.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Transform")]
	public class ShadowBouncingAction : FsmStateAction
	{


		public FsmOwnerDefault owner;

		public FsmVector3 startScale;

		public FsmVector3 maxScale;

		public FsmFloat startDistance;

		public FsmFloat maxDistance;
		
		public FsmFloat time;

		public FsmEvent FinishEvent;

		private GameObject go; 

		private Shadow2DCaster cast;

		private float t;

		private Vector3 pos;

		public override void OnEnter() {

			t=0;
			go=Fsm.GetOwnerDefaultTarget(owner);
			cast=go.GetComponent<Shadow2DCaster>();
			go.transform.localScale=startScale.Value;
			cast.DistanceToPlane=startDistance.Value;
			pos=go.transform.position;
			float prev_z=pos.z;
			pos.z=-2000;
			go.transform.position=pos;
			// pos keeps the original z so the final branch can put the owner back where it was.
			pos.z=prev_z;

		}

		public override void OnUpdate() {
			t+=Time.deltaTime;
			if (t<time.Value/2) {

				float c=t/time.Value;
				// The curve 8c - 16c² is 0 at c 0, peaks at 1 when c is 0.25 (a quarter of time)
				// and falls back to 0 at c 0.5, the half-way point.
				float multiplier=-16*c*c+8*c;

				go.transform.localScale=startScale.Value+(maxScale.Value-startScale.Value)*multiplier;
				cast.DistanceToPlane=startDistance.Value+(maxDistance.Value-startDistance.Value)*multiplier;

			}
			else if (t<time.Value) {
				// The second hop restarts c at half time on the same curve scaled by a quarter, so
				// it peaks at three quarters of time with a quarter of the first height.
				float c=(t-time.Value/2)/time.Value;
				float multiplier=-16*c*c+8*c;
				
				go.transform.localScale=startScale.Value+(maxScale.Value-startScale.Value)*multiplier/4;
				cast.DistanceToPlane=startDistance.Value+(maxDistance.Value-startDistance.Value)*multiplier/4;
			}
			else {
				go.transform.localScale=startScale.Value;
				cast.DistanceToPlane=startDistance.Value;
				go.transform.position=pos;			
				if (FinishEvent!=null) {
					Fsm.Event(FinishEvent);
				}
				Finish();
			}
		}
	}

}
