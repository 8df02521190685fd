/*
 * Writes varValue into ScenarioPlayer.global_vars under the key nameVar, logs the value, then
 * finishes.
 */
using UnityEngine;
using System;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Audio")]
	public class Monster_ScenarioSetLanguage : FsmStateAction 
	{
		public FsmString nameVar;
		public FsmString varValue;
		public override void OnEnter ()
		{
			SetValue (nameVar.Value, varValue.Value);

			Finish ();

		}

		void SetValue(string NameVar, string VarValue)
		{

			// A missing key is only logged as an error; the assignment below still runs.
			if (!ScenarioPlayer.global_vars.ContainsKey (NameVar))
				Debug.LogError (NameVar + "is not found");

			    ScenarioPlayer.global_vars [NameVar] = Convert.ToString (VarValue);
			
			Debug.Log ("!!! " + VarValue + "  " + Convert.ToString (VarValue));

		}

	}
}
