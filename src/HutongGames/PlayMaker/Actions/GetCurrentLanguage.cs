/*
 * Stores the app's current language code, limited to eight supported codes, and finishes on entry.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("Monster_String")]
	public class GetCurrentLanguage : FsmStateAction
	{


        public FsmString storeLanguage;

        public override void OnEnter()
		{
            string lang = AppState.Instance.CurrentLangStr;
            // Any other code, null included, becomes "en"; for example "ja" stores "en".
            if (lang != "ru"
                && lang != "en"
                && lang != "tr"
                && lang != "de"
                && lang != "sp"
                && lang != "pt"
                && lang != "fr"
                && lang != "it")
                lang = "en";

            storeLanguage.Value = lang;

			Finish();
		}


	}
}
