/*
 * Picks a random point on a U-shaped outline below the origin: left edge, left quarter-circle
 * corner of radius l, bottom edge of width x, mirrored right corner, then right edge. One random
 * value picks the segment with weights y, 2l, x, 2l and y over their sum, and its remainder places
 * the point along that segment.
 */
using HutongGames.PlayMaker;
using HutongGames.PlayMaker.Actions;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	[ActionCategory("Monster_Vector3")]
	[Tooltip("change to corr")]
	public class StartPosForFirework : FsmStateAction
	{

		[RequiredField]
		public FsmVector3 StoreVector;
		[RequiredField]
		public FsmFloat x;

		[RequiredField]
		public FsmFloat y;

		[RequiredField]
		public FsmFloat l;

		[RequiredField]
		public FsmFloat z;

		public override void OnEnter()
		{	
			float sum=x.Value+y.Value*2+l.Value*4;

			float wBottom=y.Value/(sum);
			float wCorn=l.Value*2/(sum);
			float a=UnityEngine.Random.value;
			float xpos,ypos;
			if (a<wBottom) {
				xpos=-x.Value/2-l.Value; 
				// Example: x 4, y 2, l 1 gives sum 12 and wBottom and wCorn each 1/6; a 0.1 lands
				// on the left edge at x -3, y -2.2.
				ypos=-a/wBottom*y.Value-y.Value*0.5f;
			} 
			else if (a<(wBottom+wCorn)) {
				float dWCorn=(a-wBottom)/(wCorn);
				float angle= Mathf.Cos(dWCorn*Mathf.PI/2);
				float cosanle=Mathf.Sqrt(1-angle*angle);
				// The corner runs from (-x/2-l, -1.5y) at its start to (-x/2, -1.5y-l) at its end,
				// meeting both straight edges.
				xpos=-x.Value/2-l.Value-l.Value*angle+l.Value;
				ypos=-y.Value*1.5f-l.Value*cosanle;
			}
			else if  (a<((1-wBottom-wCorn))){
				ypos=-y.Value*1.5f-l.Value;
				float d=(a-wBottom-wCorn)/(1-wBottom*2-wCorn*2);
				xpos=-x.Value/2+d*x.Value;
			} 
			else if (a<(1-wBottom)) {
				// The right side reuses the left formulas on 1-a and mirrors x, making the shape
				// symmetric.
				a=1-a;
				float dWCorn=(a-wBottom)/(wCorn);
				float angle= Mathf.Cos(dWCorn*Mathf.PI/2);
				float cosanle=Mathf.Sqrt(1-angle*angle);
				xpos=-x.Value/2-l.Value-l.Value*angle+l.Value;
				ypos=-y.Value*1.5f-l.Value*cosanle;
				xpos=-xpos;
			} else {
				xpos=x.Value/2+l.Value;	
				a=1-a;
				ypos=-a/wBottom*y.Value-y.Value*0.5f;
			}
			StoreVector.Value=new Vector3(xpos,ypos,z.Value);
			Finish();
		}
	}
}
