/*
 * Loads the last scene in the build list through the first SceneFader found, either when the logo
 * is clicked or when the scenario's end-stage message arrives; a lock flag lets only the first
 * trigger start the load.
 */
using Beldero.Utils;
using UnityEngine;

/// =========================================================
/// <summary>
/// Logoタップ
/// </summary>
public class LogoTap : MonoBehaviour
{
    private bool __lockProcess = false;

    private void DoTap()
    {
        if (__lockProcess) return;
        __lockProcess = true;

        SceneFader fader = SceneObjects.FirstComponent<SceneFader>(true, true);
        if (fader != null) fader.LoadScene(Application.levelCount - 1);
    }

	private void OnEndScenario()
	{
		DoTap();
	}

    void Awake ()
    {
       BoxCollider box = GetComponent<BoxCollider>();
       if (box) box.enabled = true;
    }

	void Start()
	{
		Messenger.AddListener (ScenarioStages.Stage_End.EventName, OnEndScenario);
		
		Application.targetFrameRate = 60;
	}
	
	void OnMouseDown ()
    {
       DoTap();
    }
	
    void OnDestroy()
	{
		// Removes the listener only while the event is still registered in the messenger's table.
		if(Messenger.eventTable.ContainsKey(ScenarioStages.Stage_End.EventName))
		{		
			Messenger.RemoveListener (ScenarioStages.Stage_End.EventName, OnEndScenario);
		}
	}
}
