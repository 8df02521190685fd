/*
 * Plays a named clip on the owner's legacy Animation component through ScenarioUtils.PlayWithSound
 * and pairs it with sound. If the main camera has a child named "Audio:" plus the clip name, that
 * camera's audio gets the configured volume. Otherwise, if highLowMedium is set, a clip is loaded
 * from Resources and played through ScenarioUtils.PlaySound. OnEnter starts the clip at once
 * unless NeedToWaitForEndPrevAnim is set while the component is already playing. In that case
 * OnUpdate starts it as soon as playback stops. OnUpdate also sends finishEvent once the started
 * clip stops, and OnExit restores the wait flag, optionally stops the clip and destroys looping
 * audio.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Animation")]
	[Tooltip("Not Work With -1 Speed!!!")]
	public class PlayWithSound : FsmStateAction
	{
		private AnimBasic LastAnim;

		[RequiredField]
		[Tooltip("Game Object to play the animation on.")]
		public FsmOwnerDefault gameObject;

		[UIHint(UIHint.Animation)]
		[Tooltip("The name of the animation to play.")]
		public FsmString animName;

		[Tooltip("Event to send when the animation is finished playing. NOTE: Not sent with Loop or PingPong wrap modes!")]
		public FsmEvent finishEvent;

		[Tooltip("Event to send when the animation loops. If you want to send this event to another FSM use Set Event Target. NOTE: This event is only sent with Loop and PingPong wrap modes.")]
		public FsmEvent StartedEvent;

		[Tooltip("true == loop;false == onse")]
		public FsmBool LoopMode;

		public FsmString highLowMedium;

		/// <summary>
		/// False on enter and true once StartClip runs, so OnUpdate does not treat a stopped
		/// component as a finished clip before a deferred start has happened.
		/// </summary>
		private bool animstarted;

		[Tooltip("Stop playing the animation when this state is exited.")]
		public bool stopOnExit;

		private GameObject go;

		/// <summary>
		/// Snapshot of NeedToWaitForEndPrevAnim taken on enter; OnUpdate flips that shared FsmBool
		/// after a deferred start, and OnExit writes the snapshot back so the next entry waits
		/// again.
		/// </summary>
		private bool storeNeedToWait;

		private AnimationState anim;

		private float prevAnimtTime;

		private GameObject audioSourceGO;

		public FsmFloat Speed = 1.0f;

		public FsmFloat audioVolume = 1.0f;

		public FsmBool NeedToWaitForEndPrevAnim = false;

		void StartClip(GameObject Obj, string ClipName, float Speed, WrapMode wrapmode)
		{
			LastAnim = ScenarioUtils.PlayWithSound(Obj, ClipName, Speed, false, wrapmode);
			animstarted = true;

			if (Camera.main.gameObject.FindChild("Audio:" + animName.Value))
			{
				Transform camTransform = Camera.main.transform;
				// The volume goes to the AudioSource on the camera's last child, and audioSourceGO
				// keeps that object so OnExit can destroy it for looping clips.
				audioSourceGO = camTransform.GetChild(camTransform.childCount - 1).gameObject;
				audioSourceGO.GetComponent<AudioSource>().volume = audioVolume.Value;
			}
			else if (highLowMedium != null && highLowMedium.Value != string.Empty)
			{
				// Example: highLowMedium "High" with clip "Jump" loads "Sounds/HighJump"; if no
				// such clip exists, no sound plays and audioSourceGO keeps its earlier value.
				AudioClip clip = Resources.Load("Sounds/" + highLowMedium.Value + ClipName) as AudioClip;
				if (clip)
				{
					// The sound loops only when the animation's wrap mode is Loop.
					audioSourceGO = ScenarioUtils.PlaySound(clip, audioVolume.Value, Speed, false, wrapmode == WrapMode.Loop).gameObject;
				}
			}
		}

		public override void OnEnter()
		{
			animstarted = false;
			storeNeedToWait = NeedToWaitForEndPrevAnim.Value;
			DoPlayAnimation();
		}

		void DoPlayAnimation()
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			// A null target passes this outer test and finishes quietly inside; only a non-null
			// object with neither component reaches the error branch.
			if (go == null || go.GetComponent<Animation>() || go.GetComponent<Animator>())
			{
				if (go == null || string.IsNullOrEmpty(animName.Value))
				{
					Finish();
					return;
				}

				if (string.IsNullOrEmpty(animName.Value))
				{
					LogWarning("Missing animName!");
					Finish();
					return;
				}

				if (go.GetComponent<Animation>() == null)
				{
					LogWarning("Missing animation component!");
					Finish();
					return;
				}
				// The component-wide mode is reset to Once; the clip's own mode comes from
				// LoopMode inside StartClip.
				go.GetComponent<Animation>().wrapMode = WrapMode.Once;

				anim = go.GetComponent<Animation>()[animName.Value];
				if (anim == null)
				{
					LogWarning("Missing animation: " + animName.Value);
					Finish();
					return;
				}

				WrapMode mode = LoopMode.Value ? WrapMode.Loop : WrapMode.Once;

				// When waiting is requested and something is already playing, nothing starts here
				// and OnUpdate performs the start.
				if (!NeedToWaitForEndPrevAnim.Value || !go.GetComponent<Animation>().isPlaying)
				{
					StartClip(go, animName.Value, Speed.Value, mode);
					prevAnimtTime = anim.time / Mathf.Abs(Speed.Value);
					Fsm.Event(StartedEvent);
					// With neither event assigned, nothing would react to the clip, so the action
					// finishes at once and the clip plays on by itself.
					if (StartedEvent == null && finishEvent == null)
					{
						Finish();
					}
				}
			}
			else
			{
				Debug.LogError("Havent Animation/Animator Component! obj.name = " + go.name + "animClipName = " + animName.Value + "fsmOwnerName = " + Fsm.OwnerName);
				Finish();
			}
		}

		public override void OnUpdate()
		{
			if (go == null || anim == null)
			{
				return;
			}

			// This check runs before the deferred-start check, so a stop is treated as the clip's
			// end only after this action started it; a Loop clip keeps isPlaying true.
			if (!go.GetComponent<Animation>().isPlaying && animstarted)
			{
				Fsm.Event(finishEvent);
				Finish();
				return;
			}

			if (NeedToWaitForEndPrevAnim.Value && !go.GetComponent<Animation>().isPlaying)
			{
				WrapMode mode = LoopMode.Value ? WrapMode.Loop : WrapMode.Once;

				StartClip(go, animName.Value, Speed.Value, mode);
				// Clearing the flag after the deferred start stops later frames from restarting
				// the clip; OnExit restores it from storeNeedToWait.
				NeedToWaitForEndPrevAnim.Value = !NeedToWaitForEndPrevAnim.Value;
				prevAnimtTime = anim.time / Mathf.Abs(Speed.Value);
				Fsm.Event(StartedEvent);
				if (finishEvent == null)
				{
					Finish();
				}
			}
		}

		public override void OnExit()
		{
			NeedToWaitForEndPrevAnim.Value = storeNeedToWait;
			if (stopOnExit)
			{
				StopAnimation();
			}
			// Only looping sounds are destroyed on exit; one-shot sounds are left to end by
			// themselves.
			if (LoopMode.Value && audioSourceGO)
			{
				Object.Destroy(audioSourceGO);
			}
		}

		void StopAnimation()
		{
			if (go != null && go.GetComponent<Animation>() != null)
			{
				go.GetComponent<Animation>().Stop(animName.Value);
			}
		}
	}
}
