/*
 * Picks a random spawn point on the left, bottom or right edge of a frame, using one random value
 * with weights y, x and y. Bottom and Right record which edge was used, and Right also records
 * which half of the bottom was picked. The stored y is offset by the main camera's height.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Vector3")]
	[Tooltip("change to corr")]
	public class StartPosForPryatki : FsmStateAction
	{
		
		[RequiredField]
		public FsmFloat x;
		
		[RequiredField]
		public FsmFloat y;
		
		[RequiredField]
		public FsmFloat lx;
		
		[RequiredField]
		public FsmFloat ly;

		[RequiredField]
		public FsmFloat z;

		[RequiredField]
		public FsmVector3 StoreVector;

		public FsmBool Bottom;

		public FsmBool Right;
		
		public override void OnEnter()
		{	
			float sum=x.Value+y.Value*2;
			
			float wBottom=y.Value/(sum);
			
			float a=UnityEngine.Random.value;
			float xpos,ypos;
			if (a<wBottom) {
				xpos=-x.Value/2-lx.Value; 
				// The left edge spans y from 0.15y down to -0.35y; the right edge uses factor 0.6
				// instead, spanning 0.2y to -0.4y.
				ypos=(-a/wBottom*y.Value+y.Value*0.5f)*0.5f-0.1f*y.Value;
				Bottom.Value=false;
				Right.Value=false;
			} 
			else if (a<(1-wBottom)) {
				ypos=-y.Value/2-ly.Value;
				float d=(a-wBottom)/(1-wBottom*2);
				
				// The bottom x is narrowed to 80% of the width, from -0.4x to 0.4x.
				xpos=(-x.Value/2+d*x.Value)*0.8f;
				Bottom.Value=true;
				if (d>0.5f) {
					Right.Value=true;
				}
				else {
					Right.Value=false;
				}
			} 
			else {
				xpos=x.Value/2+lx.Value;	
				a=1-a;
				ypos=(-a/wBottom*y.Value+y.Value*0.5f)*0.6f-0.1f*y.Value;
				Bottom.Value=false;
				Right.Value=true;
			}
			StoreVector.Value=new Vector3(xpos,ypos+Camera.main.transform.position.y,z.Value);
			Finish();
		}
	}
}
