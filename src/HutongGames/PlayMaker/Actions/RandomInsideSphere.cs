/*
 * Stores a random point scaled per axis by scale, for example a scale of (2,1,0) gives a point in
 * an ellipse with half-widths 2 and 1.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Vector3")]
	[Tooltip("Sets a Vector3 Variable to a random value between Min/Max.")]
	public class RandomInsideSphere : FsmStateAction
	{

		[RequiredField]
		public FsmVector3 scale;

		[UIHint(UIHint.Variable)]
		[RequiredField]
		public FsmVector3 storeResult;

		public override void Reset()
		{
			scale = Vector3.one;
			storeResult=Vector3.zero;
		}

		public override void OnEnter()
		{
			Vector3 originalScale = scale.Value;
			
			// A zero z scale samples the flat unit disc, converted to a Vector3 with z 0, instead
			// of the unit ball.
			Vector3 randomPoint = Mathf.Approximately(originalScale.z, 0f) ? Random.insideUnitCircle : Random.insideUnitSphere;
			
			storeResult.Value= Vector3.Scale(randomPoint, originalScale);
			
			Finish();
		}
	}
}
