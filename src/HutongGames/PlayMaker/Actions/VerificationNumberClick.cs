/*
 * Sends CorrectObjectClick when the target's name starts with an upper-case 'R' and
 * InCorrectObjectClick otherwise, then finishes; only the first character is checked.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("Monster_Logic")]
	[Tooltip("Verification Correct Number Click")]
	public class VerificationNumberClick : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject Clicked")]
		public FsmOwnerDefault gameObject;
		
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			bool clickedCorrectObjectNumber=go.name[0]=='R';
			if (clickedCorrectObjectNumber) {
				Fsm.Event("CorrectObjectClick");
			}
			else {
				Fsm.Event("InCorrectObjectClick");
			}
			Finish();
		}
	}
}
