using UnityEngine;

/// <summary>
/// The app's shared state: language, UI views on screen, widget lock, screen aspect.
/// </summary>
public class AppState : GlobalSingletonBehaviour<AppState>
{
	public static class EventTypes
	{
		public const string pnsNotification = "mg_pnsNotification";
	}

	//---------------------------------------------
	// Fields region
	public bool lockWidgets;

	public readonly ParentalGateService parentalGateSvc = new ParentalGateService();

	private string _currentLangStr;

	//---------------------------------------------
	// Properties region
	public bool IsShowUIView { get; set; }

	public bool IsShowDummyView { get; set; }

	public string CurrentLangStr {
		get {
			if(string.IsNullOrEmpty(_currentLangStr)) {
				_currentLangStr = AppSettings.instance.UI.defaultLangStr;
			}
			return _currentLangStr;
		}
		set { _currentLangStr = value; }
	}

	/// <summary>
	/// The screen's ratio, long side over short; AspectOthers when none fits.
	/// </summary>
	public MageAppAspectRatio Aspect {
		get {
			float aspect = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
			if(Mathf.Abs(aspect - 4f / 3f) < 0.02f) return MageAppAspectRatio.Aspect4x3;
			if(Mathf.Abs(aspect - 3f / 2f) < 0.02f) return MageAppAspectRatio.Aspect3x2;
			if(Mathf.Abs(aspect - 16f / 10f) < 0.02f) return MageAppAspectRatio.Aspect16x10;
			if(Mathf.Abs(aspect - 5f / 3f) < 0.02f) return MageAppAspectRatio.Aspect5x3;
			if(Mathf.Abs(aspect - 16f / 9f) < 0.02f) return MageAppAspectRatio.Aspect16x9;
			return MageAppAspectRatio.AspectOthers;
		}
	}
}
