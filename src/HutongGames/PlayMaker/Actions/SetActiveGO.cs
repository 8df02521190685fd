/*
 * Activates or deactivates the target object according to IsActive and then finishes at once; when
 * the target cannot be resolved, nothing changes.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("Monster_GameObject")]
	[Tooltip("Verification is anim plaing")]
	public class SetActiveGO : FsmStateAction {
		

		public FsmOwnerDefault gameObject;

		[RequiredField]
		public FsmBool IsActive;

		private GameObject go;
		
		public override void OnEnter() {
			
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			
			if (go) {
				go.SetActive(IsActive.Value);					
			}
					
			
			Finish();
		}
	}

}
