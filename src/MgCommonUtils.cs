using UnityEngine;

public static class MgCommonUtils
{
	/// <summary>
	/// What the device knows the app by: its bundle identifier.
	/// </summary>
	public static string GetAppLocalUri(string appId)
	{
		return appId;
	}

	/// <summary>
	/// Opens the app's page in the store.
	/// </summary>
	public static void GetAppInStore(string appId)
	{
		Application.OpenURL(AppSettings.instance.appInfo.GetUriInStore(appId));
	}
}
