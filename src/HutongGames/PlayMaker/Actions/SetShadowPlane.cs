/*
 * Moves the target's Shadow2DCaster to the Shadow2DPlane on shadowPlane. It removes the caster
 * from its old plane, assigns the new plane and registers the caster there. Nothing happens unless
 * both objects exist and the target has a caster.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions {


	[ActionCategory("Monster_GameObject")]
	public class SetShadowPlane : FsmStateAction {

	
		public FsmOwnerDefault gameObject;
	
		public FsmGameObject shadowPlane;

		public override void OnEnter() {
			
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			GameObject planeGO = shadowPlane.Value;

			if (go && planeGO){
				Shadow2DCaster cast=go.GetComponent<Shadow2DCaster>();
				Shadow2DPlane plane1 = planeGO.GetComponent<Shadow2DPlane>();

				if (cast){
					Shadow2DPlane plane2=cast.ShadowPlane;

					if (plane2){
						plane2.RemoveCaster(cast);
					}
					cast.ShadowPlane=plane1;
					plane1.AddCaster(cast);
				}

			}
			
			Finish();
		}

	}

}
