using System;
using UnityEngine;

public static class MgUnityHelper
{
	/// <summary>
	/// The asset subPath + assetName from Resources; throws when there is none.
	/// </summary>
	public static T CreateFromResources<T>(string subPath, string assetName, string extension = "") where T : UnityEngine.Object
	{
		T asset = Resources.Load<T>(subPath + assetName);
		if(asset == null) {
			throw new InvalidOperationException("Resources has no " + subPath + assetName + extension);
		}
		return asset;
	}

	public static RuntimePlatform GetRuntimePlatform()
	{
		return Application.platform;
	}
}
