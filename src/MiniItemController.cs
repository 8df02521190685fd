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
		if (!(sender != base.gameObject) && !(_activeScenario == null) && _sandBox.transform.childCount < 1)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(_activeScenario.gameObject);
			if ((bool)gameObject)
			{
				gameObject.transform.parent = _sandBox.transform;
				gameObject.SetActive(value: true);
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
		GameObject gameObject = GameObject.Find("GUI");
		if (gameObject == null)
		{
			return;
		}
		if (_activeScenario == null)
		{
			return;
		}
		if (_sandBox.transform.childCount <= 0)
		{
			GameObject gameObject2 = UnityEngine.Object.Instantiate(_activeScenario.gameObject);
			if ((bool)gameObject2)
			{
				gameObject2.transform.parent = _sandBox.transform;
				gameObject2.SetActive(value: true);
			}
		}
		List<ScenarioPlayer> list = new List<ScenarioPlayer>(source.GetComponentsInChildren<ScenarioPlayer>(includeInactive: true));
		ScenarioPlayer scenarioPlayer = list.Find((ScenarioPlayer x) => !x.gameObject.name.Contains("_ACT"));
		if (scenarioPlayer == null)
		{
			return;
		}
		GameObject gameObject3 = scenarioPlayer.gameObject;
		GameObject gameObject4 = source;
		MiniGalleryController.isRunningItem = true;
		MiniItemController component = source.GetComponent<MiniItemController>();
		component.enabled = false;
		UnityEngine.Object.DestroyObject(component);
		float num = 3f;
		MgScreenFaderController.Run(MageAppFadingMode.OutContinued, num);
		MiniGameRunner component2 = GameObject.FindGameObjectWithTag("GameController").GetComponent<MiniGameRunner>();
		component2.Run(gameObject4, gameObject3, num, 0.25f);
	}

	private void Awake()
	{
		List<ScenarioPlayer> list = new List<ScenarioPlayer>(base.gameObject.GetComponentsInChildren<ScenarioPlayer>(includeInactive: true));
		ScenarioPlayer activeScenario = list.Find((ScenarioPlayer x) => !x.gameObject.name.Contains("_ACT"));
		_activeScenario = list.Find((ScenarioPlayer x) => x.gameObject.name.Contains("_ACT"));
		base.transform.localScale = new Vector3(scaleToGallery, scaleToGallery, scaleZToGallery * base.transform.localScale.z);
		if ((bool)activeScenario)
		{
			activeScenario.gameObject.SetActive(value: false);
		}
		if ((bool)_activeScenario)
		{
			_activeScenario.gameObject.SetActive(value: false);
		}
		GameObject gameObject = null;
		for (int i = 0; i < base.gameObject.transform.childCount; i++)
		{
			gameObject = base.gameObject.transform.GetChild(i).gameObject;
			ScenarioPlayer component = gameObject.GetComponent<ScenarioPlayer>();
			if (component == null)
			{
				break;
			}
		}
		gameObject.transform.localPosition = Vector3.zero + offsetPreview;
		_sandBox = base.gameObject.FindChild("sandBox");
		if (_sandBox == null)
		{
			_sandBox = new GameObject("sandBox");
			_sandBox.transform.parent = base.gameObject.transform;
		}
	}

	private void Start()
	{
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
