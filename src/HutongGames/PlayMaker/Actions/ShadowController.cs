using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_GameObject")]
	[Tooltip("Verification Correct Number Click")]
	public class ShadowController : FsmStateAction
	{

		[RequiredField]
		[Tooltip("The GameObject With All Other GObjs")]
		public FsmOwnerDefault ParentShadowGObj;

		public FsmInt NeededNum;

		public FsmInt Counter;

		private GameObject go;

		public FsmGameObject TargetShadow;

		public FsmGameObject StolShadow;

		public override void OnEnter()
		{
			
			go = Fsm.GetOwnerDefaultTarget(ParentShadowGObj);
			// Counter goes up before the lookup, so a Counter of 0 on entry finds "1thShadow".
			Counter.Value+=1;
			TargetShadow.Value=go.FindChild(Counter.Value+"thShadow");
			// StolShadow is moved to the found child. A missing child leaves TargetShadow null and
			// StolShadow where it is.
			if (TargetShadow.Value != null)
				StolShadow.Value.transform.position=TargetShadow.Value.transform.position;

			Finish();
		}
	}
}
