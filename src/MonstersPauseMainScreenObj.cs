/*
 * Relays mg_uiEnableMainScenario to every PlayMaker FSM as VolumeMonstersOn when the main scenario
 * UI is enabled and VolumeMonstersOff when it is disabled.
 */
using UnityEngine;

public class MonstersPauseMainScreenObj : MonoBehaviour
{
	private void OnUIEnableMainScenario(bool isActive)
	{
		if (!isActive)
		{
			PlayMakerFSM.BroadcastEvent("VolumeMonstersOff");
		}
		else
		{
			PlayMakerFSM.BroadcastEvent("VolumeMonstersOn");
		}
	}

	private void Awake()
	{
		Messenger.AddListener<bool>("mg_uiEnableMainScenario", OnUIEnableMainScenario);
	}

	private void OnDestroy()
	{
		if (Messenger.eventTable.ContainsKey("mg_uiEnableMainScenario"))
		{
			Messenger.RemoveListener<bool>("mg_uiEnableMainScenario", OnUIEnableMainScenario);
		}
	}
}
