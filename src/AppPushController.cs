/*
 * Starts OneSignal push notifications when the PNS settings are enabled with a non-empty appId,
 * and otherwise releases this singleton after a 7.0f Invoke delay. Incoming notifications reach
 * the static HandleNotification, which forwards them to the live instance, which rebroadcasts them
 * on Messenger as AppState.EventTypes.pnsNotification.
 */
using System.Collections.Generic;

public class AppPushController : GlobalSingletonBehaviour<AppPushController>
{
	//---------------------------------------------
	// Funcation region
    private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
    {
        // Check it is running
        if (GlobalSingletonBehaviour<AppPushController>._instance != null) {
            // The callback is static because OneSignal.Init holds it; a notification that arrives
            // while no instance exists is dropped.
            GlobalSingletonBehaviour<AppPushController>._instance.DoNotification(message, additionalData, isActive);
        }
    }

    //---------------------------------------------
    // Event region
	protected void DoNotification(string message, Dictionary<string, object> additionalData, bool isActive)
	{
        // Post event
        if(Messenger.eventTable.ContainsKey(AppState.EventTypes.pnsNotification)) {
            Messenger.Broadcast<string, Dictionary<string, object>, bool>(AppState.EventTypes.pnsNotification, message, additionalData, isActive);
        }
	}


	//---------------------------------------------
	// MonoBehaviour region
	private void Shutdown()
	{
		GlobalSingletonBehaviour<AppPushController>.Release(false);
	}

	private void Start()
	{
        var pnsInfo = AppSettings.instance.PNS;
        if (pnsInfo.enabled && !string.IsNullOrEmpty(pnsInfo.appId)) {
            OneSignal.Init(pnsInfo.appId, pnsInfo.googleProjectNumber, HandleNotification);
            OneSignal.EnableInAppAlertNotification(false);
            OneSignal.EnableNotificationsWhenActive(true);
        } else {
            // Shutdown is invoked by its string name, so renaming that method breaks this call
            // without any compile error.
            this.Invoke("Shutdown", 7.0f);
        }
	}
}
