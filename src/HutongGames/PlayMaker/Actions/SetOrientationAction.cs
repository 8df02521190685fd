/*
 * Picks the screen orientation from the main camera's aspect ratio: ratios above 1.35 choose
 * portrait, others landscape. When first is set, it locks that orientation and records the choice
 * in iphone. Otherwise it turns on auto-rotation limited to the two matching directions.
 */
namespace HutongGames.PlayMaker.Actions
{
	using HutongGames.PlayMaker;
	using HutongGames.PlayMaker.Actions;
	using UnityEngine;
	
	[ActionCategory("Monster_Application")]
	public class SetOrientationAction : FsmStateAction
	{
		public FsmBool iphone;

		public FsmBool first;

		public override void OnEnter()
		{
			float aspect = Camera.main.aspect;
			
			// Inverting makes tall and wide screens compare alike, for example 9:16 (0.5625)
			// becomes about 1.78, above the threshold, while 4:3 is about 1.33, below it.
			if (aspect < 1) aspect = 1/aspect;
			
			if (aspect > 1.35f)
			{
				
				if (first.Value){
					Screen.orientation = ScreenOrientation.Portrait;
					iphone.Value = true;
				} else {
					Screen.autorotateToLandscapeLeft = false;
					Screen.autorotateToLandscapeRight = false;
					Screen.autorotateToPortrait = true;
					Screen.autorotateToPortraitUpsideDown = true;
					
					Screen.orientation = ScreenOrientation.AutoRotation;
				}
			}else{
				if (first.Value){
					Screen.orientation = ScreenOrientation.LandscapeLeft;
					iphone.Value = false;
				} else {
					Screen.autorotateToPortrait = false;
					Screen.autorotateToPortraitUpsideDown = false;
					Screen.autorotateToLandscapeLeft = true;
					Screen.autorotateToLandscapeRight = true;
					Screen.orientation = ScreenOrientation.AutoRotation;
				}
				
			}
			Finish();
		}
	}
}
