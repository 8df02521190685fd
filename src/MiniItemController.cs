/*
 * Drives one gallery item. Awake splits its child ScenarioPlayers into a preview scenario (name
 * contains "_ACT") and game scenarios (the rest), hides them, scales the item and ensures a
 * "sandBox" child exists. Messenger broadcasts then drive it: MiniOnActiveItem clones the preview
 * into the sandbox, and MiniOnStartGame fades out and hands source and its game scenario to
 * MiniGameRunner.
 */
using Mage.Effects;
using System;
using System.Collections.Generic;
using UnityEngine;

public class MiniItemController : MonoBehaviour
{
	public float scaleToGallery = 0.33f;

	public float scaleZToGallery = 0.1f;

	public Vector3 offsetPreview;

	public GameObject source;

	public int packIndex;

	private ScenarioPlayer _activeScenario;

	private GameObject _sandBox;

	public void OnActiveItem(GameObject sender)
	{
		// Every item receives each broadcast, so the sender check selects the target, and the
		// childCount test limits the sandbox to one clone.
		if (sender == base.gameObject && _activeScenario != null && _sandBox.transform.childCount < 1)
		{
			GameObject sandBoxScenario = UnityEngine.Object.Instantiate(_activeScenario.gameObject);
			if (sandBoxScenario)
			{
				sandBoxScenario.transform.parent = _sandBox.transform;
				sandBoxScenario.SetActive(value: true);
			}
		}
	}

	public void OnStartGame(GameObject sender)
	{
		if (sender != base.gameObject)
		{
			return;
		}
		if (MiniGalleryController.isRunningItem)
		{
			return;
		}
		GameObject gui = GameObject.Find("GUI");
		if (gui == null)
		{
			return;
		}
		if (_activeScenario == null)
		{
			return;
		}
		if (_sandBox.transform.childCount <= 0)
		{
			GameObject sandBoxScenario = UnityEngine.Object.Instantiate(_activeScenario.gameObject);
			if (sandBoxScenario)
			{
				sandBoxScenario.transform.parent = _sandBox.transform;
				sandBoxScenario.SetActive(value: true);
			}
		}
		// The game scenario comes from source, not from this object; Find returns the first
		// ScenarioPlayer whose name lacks "_ACT", and without one the start is abandoned before
		// any flag is set.
		List<ScenarioPlayer> list = new List<ScenarioPlayer>(source.GetComponentsInChildren<ScenarioPlayer>(includeInactive: true));
		ScenarioPlayer gameScenario = list.Find((ScenarioPlayer x) => !x.gameObject.name.Contains("_ACT"));
		if (gameScenario == null)
		{
			return;
		}
		// MiniGameRunner clears this flag after its fade-in, so repeated start broadcasts during
		// the transition return early above.
		MiniGalleryController.isRunningItem = true;
		MiniItemController sourceController = source.GetComponent<MiniItemController>();
		// Destroying the source controller also runs its OnDestroy, which removes its Messenger
		// listeners, so it no longer reacts during the game.
		sourceController.enabled = false;
		UnityEngine.Object.DestroyObject(sourceController);
		float fadingOutTime = 3f;
		MgScreenFaderController.Run(MageAppFadingMode.OutContinued, fadingOutTime);
		MiniGameRunner runner = GameObject.FindGameObjectWithTag("GameController").GetComponent<MiniGameRunner>();
		runner.Run(source, gameScenario.gameObject, fadingOutTime, 0.25f);
	}

	private void Awake()
	{
		List<ScenarioPlayer> list = new List<ScenarioPlayer>(base.gameObject.GetComponentsInChildren<ScenarioPlayer>(includeInactive: true));
		ScenarioPlayer gameScenario = list.Find((ScenarioPlayer x) => !x.gameObject.name.Contains("_ACT"));
		_activeScenario = list.Find((ScenarioPlayer x) => x.gameObject.name.Contains("_ACT"));
		// X and Y are set outright while Z is multiplied, e.g. a Z of 2 with the defaults gives
		// (0.33, 0.33, 0.2).
		base.transform.localScale = new Vector3(scaleToGallery, scaleToGallery, scaleZToGallery * base.transform.localScale.z);
		if (gameScenario)
		{
			gameScenario.gameObject.SetActive(value: false);
		}
		if (_activeScenario)
		{
			_activeScenario.gameObject.SetActive(value: false);
		}
		GameObject preview = null;
		// The first child without a ScenarioPlayer becomes the preview; if every child has one,
		// the loop ends on the last child.
		for (int i = 0; i < base.gameObject.transform.childCount; i++)
		{
			preview = base.gameObject.transform.GetChild(i).gameObject;
			if (preview.GetComponent<ScenarioPlayer>() == null)
			{
				break;
			}
		}
		preview.transform.localPosition = offsetPreview;
		_sandBox = base.gameObject.FindChild("sandBox");
		if (_sandBox == null)
		{
			_sandBox = new GameObject("sandBox");
			_sandBox.transform.parent = base.gameObject.transform;
		}
	}

	private void Start()
	{
		// Subscription waits for the end of the frame, so broadcasts sent before then don't reach
		// this item.
		StartCoroutine(MgCoroutineHelper.WaitEndOfFrameThenCallback(delegate
		{
			Messenger.AddListener<GameObject>("MiniOnActiveItem", OnActiveItem);
			Messenger.AddListener<GameObject>("MiniOnStartGame", OnStartGame);
		}));
	}

	private void OnDestroy()
	{
		if (Messenger.eventTable.ContainsKey("MiniOnActiveItem"))
		{
			Messenger.RemoveListener<GameObject>("MiniOnActiveItem", OnActiveItem);
		}
		if (Messenger.eventTable.ContainsKey("MiniOnStartGame"))
		{
			Messenger.RemoveListener<GameObject>("MiniOnStartGame", OnStartGame);
		}
	}
}
