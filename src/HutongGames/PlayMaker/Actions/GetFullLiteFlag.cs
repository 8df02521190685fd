/*
 * Stores true only when the app's active type is MageAppType.Full, otherwise false, and finishes
 * on entry.
 */
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{

	[ActionCategory("Boris_UniAction")]
	public class GetFullLiteFlag : FsmStateAction
	{


        public FsmBool storeValue;

        public override void OnEnter()
		{
            storeValue.Value = AppSettings.Instance.appInfo.ActiveAppType == MageAppType.Full;
            
			Finish();
		}


    }
}
