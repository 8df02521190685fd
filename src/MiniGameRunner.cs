/*
 * Swaps the gallery for a chosen mini game in timed stages run by coroutines. Run is called as the
 * screen starts fading out. After that fade it removes gallery objects and camera audio and starts
 * a fade-in. Only after the fade-in does it activate the game's GUI, object and scenario and clear
 * MiniGalleryController.isRunningItem.
 */
using Mage.Effects;
using System;
using UnityEngine;

public class MiniGameRunner : MonoBehaviour
{
	public void Run(GameObject activeObject, GameObject activeScenario, float fadingOutTime, float fadingInTime)
	{
		// The GUI children are looked up once, before any delay, and the callbacks below use these
		// captured references.
		GameObject gui = GameObject.Find("GUI");
		GameObject animDrawGUI = gui.FindChild("AnimDrawGUI_New");
		GameObject chooseMode = gui.FindChild("ChooseScriptMini");
		StartCoroutine(MgCoroutineHelper.WaitThenCallback(fadingOutTime + 0.1f, delegate
		{
			UnityEngine.Object.Destroy(gui.FindChild("CPAppBanner"));
			GameObject mainCamera = Camera.main.gameObject;
			foreach (AudioSource audioSource in mainCamera.GetComponentsInChildren<AudioSource>())
			{
				if (audioSource && audioSource.name.StartsWith("Audio:"))
				{
					UnityEngine.Object.Destroy(audioSource.gameObject);
				}
			}
			UnityEngine.Object.Destroy(mainCamera.FindChild("gallery"));
			UnityEngine.Object.Destroy(mainCamera.FindChild("mainUIView"));
			// The settings panel appears three seconds after teardown, so it runs on its own
			// timer, separate from the fade-in.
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
				chooseMode.SetActive(true);
			}));
		}));
	}
}
