/*
 * Pulses the outline size, outline strength and uniform scale of num in step. Each frame all three
 * follow the same sine wave between their min and max values.
 */
using UnityEngine;
namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Animation")]
	[Tooltip("Verification is anim plaing")]
	public class OutlineAnimashka : FsmStateAction 
	{
		public FsmGameObject num;
		public FsmMaterial material;
		public FsmFloat sizeMin;
		public FsmFloat sizeMax;
		public FsmFloat strMin;
		public FsmFloat strMax;
		public FsmFloat speed;
		public FsmFloat scaleMin;
		public FsmFloat scaleMax;
		Material mat;
		GameObject go;
		/// <summary>
		/// The phase is not reset in OnEnter, so a later entry continues from the previous phase.
		/// </summary>
		float t = 0;

		
		public override void OnEnter ()
		{
			go = num.Value;
			mat = material.Value;
			// The material object itself is changed, so every renderer that shares it pulses too.
			mat.SetFloat ("_OutlineSize", sizeMin.Value);
			mat.SetFloat ("_OutlineStrength", strMin.Value);
		}
		
	
		public override void OnUpdate ()
		{
			t += Time.deltaTime * speed.Value;
			// The midpoint plus half the range times sin(2t) covers exactly min to max. At speed
			// 1, a full cycle takes about 3.14 s.
			mat.SetFloat ("_OutlineSize", (sizeMin.Value + sizeMax.Value ) / 2 + (sizeMax.Value - sizeMin.Value)/2* Mathf.Sin (t * 2));
			mat.SetFloat ("_OutlineStrength", (strMin.Value + strMax.Value ) / 2 + (strMax.Value - strMin.Value )/2 * Mathf.Sin (t * 2));
			go.transform.localScale = Vector3.one * ((scaleMin.Value + scaleMax.Value ) / 2 + (scaleMax.Value - scaleMin.Value )/2 * Mathf.Sin (t * 2));
			
		}
	}
}
