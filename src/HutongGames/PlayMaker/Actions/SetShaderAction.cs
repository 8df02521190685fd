/*
 * Replaces the shader on the target renderer's material with one found by name; reading
 * Renderer.material gives the object its own material instance.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("Monster_Material")]
	public class SetShaderAction : FsmStateAction {


		public FsmOwnerDefault gameObject;

		public FsmString shaderName;

		public override void OnEnter() {
			
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
					
			go.GetComponent<Renderer>().material.shader = Shader.Find(shaderName.Value);
			
			Finish();
		}

	}

}
