/*
 * Sets animName to a fixed clip name, builds soundName from NeededInt, and finishes on entry.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("Monster_String")]
	public class GetJungAnimName : FsmStateAction
	{
        public FsmString animName;
        public FsmString soundName;

        public FsmInt NeededInt;

        GameObject go;


        public override void OnEnter()
        {
            int NeededData = NeededInt.Value;
		    string _animName = "PERS_JUGGLING_1";
            // Written before the changes below, so animName never receives the suffix or prefix.
            animName.Value = _animName;           
            if (NeededData > 5) _animName = _animName + "0";
            // Values above 5 add a trailing 0. Then 3, 7 and 9 prefix Low, 1, 4 and 6 prefix
            // Medium, and all others prefix High: 7 gives LowPERS_JUGGLING_10, 2 gives
            // HighPERS_JUGGLING_1.
            if (NeededData == 3 || NeededData == 7 || NeededData == 9) _animName = "Low" + _animName;
            else if (NeededData == 1 || NeededData == 4 || NeededData == 6) _animName = "Medium" + _animName;
            else _animName = "High" + _animName;

            soundName.Value = _animName;

            Finish();
		}
    }
}
