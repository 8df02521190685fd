using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a scenario: the Animation of its object. When that has stopped, the scenario's end is broadcast once.
/// </summary>
public class ScenarioPlayer : MonoBehaviour
{
	/// <summary>
	/// Scenario variables by name, shared by all scenarios.
	/// </summary>
	public static Dictionary<string, string> global_vars = new Dictionary<string, string>();

	private Animation _animation;
	private bool _ended;

	private void Start()
	{
		_animation = GetComponent<Animation>();
		if(_animation != null) {
			_animation.Play();
		}
	}

	private void Update()
	{
		if(_ended || _animation == null || _animation.isPlaying) {
			return;
		}
		_ended = true;
		Messenger.Broadcast(ScenarioStages.Stage_End.EventName);
	}
}

public static class ScenarioStages
{
	public static class Stage_End
	{
		public const string EventName = "Stage_End";
	}
}
