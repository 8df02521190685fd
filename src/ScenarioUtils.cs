using UnityEngine;

/// <summary>
/// What was played by ScenarioUtils.PlayWithSound: an Animation clip or an Animator state.
/// </summary>
public class AnimBasic
{
	public readonly GameObject gameObject;
	private readonly Animation _animation;
	private readonly string _clipName;

	public AnimBasic(GameObject gameObject, Animation animation, string clipName)
	{
		this.gameObject = gameObject;
		_animation = animation;
		_clipName = clipName;
	}

	public bool isPlaying {
		get { return _animation != null && _animation.IsPlaying(_clipName); }
	}
}

public static class ScenarioUtils
{
	/// <summary>
	/// Plays the clip on a new object "Audio:" + clip name, the last child of the main camera; the object goes when
	/// the clip ends unless it loops. reserved has no effect.
	/// </summary>
	public static AudioSource PlaySound(AudioClip clip, float volume = 1f, float speed = 1f, bool reserved = false, bool loop = false)
	{
		var go = new GameObject("Audio:" + clip.name);
		Camera cam = Camera.main;
		if(cam != null) {
			go.transform.parent = cam.transform;
			go.transform.localPosition = Vector3.zero;
		}
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.pitch = speed;
		source.loop = loop;
		source.Play();
		if(!loop) {
			Object.Destroy(go, clip.length / Mathf.Abs(speed));
		}
		return source;
	}

	/// <summary>
	/// Plays clipName from its start on the object's Animation (or Animator) at speed, with the sound
	/// Sounds/clipName when Resources has it. reserved has no effect.
	/// </summary>
	public static AnimBasic PlayWithSound(GameObject obj, string clipName, float speed, bool reserved = false, WrapMode wrapMode = WrapMode.Default)
	{
		Animation animation = obj.GetComponent<Animation>();
		if(animation != null) {
			AnimationState state = animation[clipName];
			if(state != null) {
				state.speed = speed;
				state.time = 0;
				if(wrapMode != WrapMode.Default) {
					state.wrapMode = wrapMode;
				}
				animation.Play(clipName);
			}
		} else {
			Animator animator = obj.GetComponent<Animator>();
			if(animator != null) {
				animator.enabled = true;
				animator.speed = speed;
				animator.Play(clipName);
			}
		}

		AudioClip clip = Resources.Load("Sounds/" + clipName) as AudioClip;
		if(clip != null) {
			PlaySound(clip, 1f, speed, false, wrapMode == WrapMode.Loop);
		}
		return new AnimBasic(obj, animation, clipName);
	}
}
