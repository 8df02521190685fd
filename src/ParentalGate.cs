using System;
using UnityEngine;

/// <summary>
/// Opens the parental gate, which lets an adult through before a store page or another app opens.
/// </summary>
public class ParentalGateService
{
	/// <summary>
	/// Opens the gate; onPassed gets the view once it is answered right.
	/// </summary>
	public ParentalGateView CreateUIView(Action<MonoBehaviour> onPassed)
	{
		var view = new GameObject("ParentalGateView").AddComponent<ParentalGateView>();
		view.onPassed = onPassed;
		return view;
	}
}

/// <summary>
/// Asks a sum that a young child cannot answer; the main scenario pauses while it shows.
/// </summary>
public class ParentalGateView : MonoBehaviour
{
	public int first;
	public int second;
	public string question;

	internal Action<MonoBehaviour> onPassed;
	private bool _closed;

	public void Answer(int answer)
	{
		if(_closed) return;
		bool passed = answer == first + second;
		Close();
		if(passed && onPassed != null) {
			onPassed(this);
		}
	}

	private void Close()
	{
		_closed = true;
		GlobalSingletonBehaviour<AppState>.Instance.IsShowUIView = false;
		Messenger.Broadcast<bool>("mg_uiEnableMainScenario", true);
		Destroy(gameObject);
	}

	private void Awake()
	{
		first = UnityEngine.Random.Range(11, 50);
		second = UnityEngine.Random.Range(11, 50);
		question = first + " + " + second + " = ?";
		GlobalSingletonBehaviour<AppState>.Instance.IsShowUIView = true;
		Messenger.Broadcast<bool>("mg_uiEnableMainScenario", false);
	}
}
