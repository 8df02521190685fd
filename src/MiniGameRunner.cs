using Mage.Effects;
using System;
using UnityEngine;

public class MiniGameRunner : MonoBehaviour
{
	public void Run(GameObject activeObject, GameObject activeScenario, float fadingOutTime, float fadingInTime)
	{
		GameObject gui = GameObject.Find("GUI");
		GameObject animDrawGUI = gui.FindChild("AnimDrawGUI_New");
		GameObject choiseMode = gui.FindChild("ChooseScriptMini");
		StartCoroutine(MgCoroutineHelper.WaitThenCallback(fadingOutTime + 0.1f, delegate
		{
			UnityEngine.Object.Destroy(gui.FindChild("CPAppBanner"));
			GameObject gameObject = Camera.main.gameObject;
			AudioSource[] componentsInChildren = gameObject.GetComponentsInChildren<AudioSource>();
			AudioSource[] array = componentsInChildren;
			foreach (AudioSource audioSource in array)
			{
				if (audioSource && audioSource.name.StartsWith("Audio:"))
				{
					UnityEngine.Object.Destroy(audioSource.gameObject);
				}
			}
			UnityEngine.Object.Destroy(gameObject.FindChild("gallery"));
			UnityEngine.Object.Destroy(gameObject.FindChild("mainUIView"));
			StartCoroutine(MgCoroutineHelper.WaitThenCallback(3, delegate
			{
				gui.FindChild("ContourAnalyzisSettings").SetActive(true);
			}));
			MgScreenFaderController.Run(MageAppFadingMode.In, fadingInTime);
			StartCoroutine(MgCoroutineHelper.WaitThenCallback(fadingInTime + 0.05f, delegate
			{
				MiniGalleryController.isRunningItem = false;
				animDrawGUI.SetActive(true);
				activeObject.SetActive(true);
				activeScenario.SetActive(true);
				choiseMode.SetActive(true);
			}));
		}));
	}
}
