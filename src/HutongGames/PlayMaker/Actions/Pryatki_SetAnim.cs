/*
 * Stores one of four names from anims into storeAnimName. When boolBottom is set, boolRight is
 * randomised first and picks index 0 or 1; otherwise the existing boolRight picks index 2 or 3.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("Monster_GameObject")]
	public class Pryatki_SetAnim : FsmStateAction {


		public FsmString[] anims;

		public FsmBool boolBottom;

		public FsmBool boolRight;

		public FsmString storeAnimName;

		private int num;

		public override void OnEnter() {
			SetAnim();
			Finish();
		}

		public void SetAnim() {
			if (boolBottom.Value) {
				boolRight.Value= (UnityEngine.Random.value > 0.5f);
				if (boolRight.Value) {
					num= 0;
				}
				else {
					num= 1;
				}
			}
			else {
				if (boolRight.Value) {
					num= 2;
				}
				else {
					num= 3;
				}
			}
			// anims needs at least four entries, since index 3 is read when both flags are false.
			storeAnimName.Value= anims[num].Value;


		}

	}

}
