/*
 * Does nothing but finish on entry, so the state moves on immediately.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("Caltavel_UniAction")]
	public class ZamokAction : FsmStateAction
	{

		public override void OnEnter()
		{
			Finish();

		}
	
			
	}
}
