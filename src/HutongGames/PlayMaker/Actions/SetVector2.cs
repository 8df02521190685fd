/*
 * Writes a Vector2 built from x and y into Vector; any exception is swallowed, so the action
 * finishes either way.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Vector2")]
	[Tooltip("Verification is anim plaing")]
	public class SetVector2 : FsmStateAction
	{

		public FsmVector2 Vector;

		public FsmFloat x;

		public FsmFloat y;


		public override void OnEnter()
		{

			try {
				Vector.Value=new Vector2(x.Value,y.Value);

			}
			catch {

			}
		Finish();
		}

	}
}
