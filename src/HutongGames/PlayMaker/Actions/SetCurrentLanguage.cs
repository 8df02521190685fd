/*
 * Writes the language string into the shared AppState singleton's CurrentLangStr and then finishes
 * at once, passing the value through unchanged.
 */
namespace HutongGames.PlayMaker.Actions
{
	using HutongGames.PlayMaker;
	using HutongGames.PlayMaker.Actions;
	using UnityEngine;
	
	[ActionCategory("Monster_String")]
	public class SetCurrentLanguage : FsmStateAction
	{

		public FsmString language;

		public override void OnEnter()
		{	
					
			GlobalSingletonBehaviour<AppState>.Instance.CurrentLangStr = language.Value;
			Finish();
		}
	}
}
