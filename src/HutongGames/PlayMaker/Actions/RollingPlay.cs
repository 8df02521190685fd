/*
 * Fades the owner's AudioSource with the horizontal motion of bobruysk by comparing its x with the
 * previous frame's. While x changes, the source is started if idle and its volume rises at speedUp
 * per second; while x stays put, the volume falls at speedDown per second.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Audio")]
	public class RollingPlay : FsmStateAction
	{
		public FsmOwnerDefault gameObject;

		public FsmGameObject bobruysk;

		public FsmFloat maxVol;

		public FsmFloat speedUp;

		public FsmFloat speedDown;

		private GameObject go;

		private float pos,lastPos;

		public override void OnEnter()
		{
			
			 go = Fsm.GetOwnerDefaultTarget(gameObject);

			 lastPos= bobruysk.Value.transform.position.x;
		}
		public override void OnUpdate()
		{
			pos=bobruysk.Value.transform.position.x;

			if (pos!=lastPos ) {
				bool isStart=go.GetComponent<AudioSource>().isPlaying;
				if (!isStart) {
					go.GetComponent<AudioSource>().Play();
				}
				// The test comes before the increase, so one frame's step can pass maxVol; Unity
				// clamps AudioSource volume to 0..1.
				if (go.GetComponent<AudioSource>().volume<maxVol.Value){
					go.GetComponent<AudioSource>().volume+=Time.deltaTime*speedUp.Value;
				}
			}
			else if (go.GetComponent<AudioSource>().volume>0) {
				go.GetComponent<AudioSource>().volume-=Time.deltaTime*speedDown.Value;
			}
			lastPos=pos;
		}

	}
}
