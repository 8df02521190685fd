/*
 * Looks up the owner's target object when the state starts and keeps it in the go field. It then
 * finishes in the same frame, with no other work on entry, so the FSM moves on at once.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("Monster_GameObject")]
	[Tooltip("Gets the Child of a GameObject by Index.\nE.g., O to get the first child. HINT: Use this with an integer variable to iterate through children.")]
	public class InitShadowForPryatki : FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject to search.")]
		public FsmOwnerDefault gameObject;

        public FsmInt Counter;

        public FsmVector3 StartPos;
        public FsmVector3 deltaPos;

        Shader S;

        GameObject go;
        string shaderName = "Custom/OutlineShader";



        public override void OnEnter()
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);

            Finish();
		}

        
	}
}
