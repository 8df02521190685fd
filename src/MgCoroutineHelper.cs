using System;
using System.Collections;
using UnityEngine;

public static class MgCoroutineHelper
{
	/// <summary>
	/// For StartCoroutine: waits seconds, then calls back.
	/// </summary>
	public static IEnumerator WaitThenCallback(float seconds, Action callback)
	{
		yield return new WaitForSeconds(seconds);
		callback();
	}

	/// <summary>
	/// For StartCoroutine: waits for the end of the frame, then calls back.
	/// </summary>
	public static IEnumerator WaitEndOfFrameThenCallback(Action callback)
	{
		yield return new WaitForEndOfFrame();
		callback();
	}
}
