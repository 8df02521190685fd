/*
 * Starts a screen fade out, then waits fadeTime seconds and loads the scene by build index, so the
 * switch comes once the fade has run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Beldero.Utils
{
	/// <summary>
	/// Loads a scene behind a fade out.
	/// </summary>
	public class SceneFader : MonoBehaviour
	{
		public float fadeTime = 0.5f;

		public void LoadScene(int index)
		{
			MgScreenFaderController.Run(MageAppFadingMode.OutContinued, fadeTime);
			StartCoroutine(FadeThenLoad(index));
		}

		private IEnumerator FadeThenLoad(int index)
		{
			yield return new WaitForSeconds(fadeTime);
			SceneManager.LoadScene(index);
		}
	}
}
