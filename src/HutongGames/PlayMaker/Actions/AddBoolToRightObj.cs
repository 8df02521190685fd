/*
 * PlayMaker state actions for a number-matching game and its screen layout. Each class is its own
 * FsmStateAction: it reads the Fsm variables the graph binds to it, acts on GameObjects,
 * Transforms, Animation components or the main camera, and in most cases calls Finish so the state
 * machine moves on. Actions with an everyFrame flag skip Finish when it is set and repeat their
 * work in OnUpdate, and ButtonsAnimController never finishes but polls every frame. Several
 * actions read a number from the first two characters of an object's name. The Aspect_ family maps
 * the main camera's aspect ratio to a value blended from three inspector inputs. The classes share
 * no state with each other and meet only through Fsm variables and scene objects.
 */
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker.Actions
{
	// ====================================================================
	// ====================================================================
	// ====================================================================



	[Tooltip("Script that assign right/unright bool to obj")]
	[ActionCategory("Monster_Logic")]
	public class AddBoolToRightObj:FsmStateAction
	{
		[Tooltip("The GameObject Clicked")]
		[RequiredField]
		public FsmOwnerDefault gameObject;
		[Tooltip("The Correct Number")]
		[RequiredField]
		public FsmInt CorrectNum;
		[RequiredField]
		[Tooltip("The Correct GObj Parent")]
		public FsmGameObject CorrectGObjParent;
		[RequiredField]
		[Tooltip("The InCorrect GObj Parent")]
		public FsmGameObject InCorrectGObjParent;
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			// The name must start with a digit and have at least two characters, or int.Parse or
			// the index throws. "3_NUM" gives 3, and any name whose second character is '0', such
			// as "10_NUM", is read as 10.
			int result = int.Parse(string.Empty + go.name[0]);
			if(go.name[1]== '0')result=10;
			// A match prefixes the name with "R" and moves the object under the correct parent;
			// otherwise it gets "N" and the incorrect parent. After the prefix the first character
			// is a letter, so the same object cannot be parsed by this action again.
			if (result == CorrectNum.Value) {
				go.name = "R" + go.name;
				// Setting transform.parent keeps the object's world position. Both parent Fsm
				// variables must hold objects.
				go.transform.parent = CorrectGObjParent.Value.transform;
			} else {
				go.name = "N" + go.name;
				go.transform.parent = InCorrectGObjParent.Value.transform;
			}
			Finish();
		}
	}
	
	// ====================================================================
	// ====================================================================
	// ====================================================================
	
	
	
	[Tooltip("Verification Correct Number Click")]
	[ActionCategory("Monster_GameObject")]
	public class AddSpot:FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject Clicked")]
		public FsmOwnerDefault gameObject;
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);

			Finish();
		}

	}

	// ====================================================================
	// ====================================================================
	// ====================================================================



	[ActionCategory("Monster_GameObject")]
	public class AddTkIgnoreBounce:FsmStateAction
	{
		public		FsmGameObject 		bobr;
		public		FsmGameObject 		screen;
		public override void OnEnter()
		{
			// tkIgnoreBounds must have at least three entries. The screen object replaces whatever
			// sits at index 2.
			bobr.Value.GetComponent<MonstersScrollController>().tkIgnoreBounds[2] = screen.Value;
			Finish();
		}
	}



	// ====================================================================
	// ====================================================================
	// ====================================================================



	[ActionCategory("Monster_GameObject")]
	public class CaltavelGetNearestChild:FsmStateAction
	{
		public 		FsmOwnerDefault 	gameObject;
		public 		FsmGameObject 		ParentGO;
		public 		FsmGameObject 		StoreGO;
		/// <summary>
		/// Each flag keeps its axis in the distance. A cleared flag zeroes that axis difference, so
		/// with Z off the search runs in the XY plane.
		/// </summary>
		public 		FsmBool				X = true;
		public 		FsmBool				Y = true;
		public 		FsmBool				Z = true;
		
		GameObject	 go;
		GameObject	 go1;
		Vector3		pos;
		Vector3  	pos1;
		public override void OnEnter()
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			go1 = ParentGO.Value;
			pos = go.transform.position;
			// The starting distance acts as a ceiling. With no children, or none closer than 99999
			// units, StoreGO keeps its previous value.
			float mag2=99999;
			for(int i =0;i<go1.transform.childCount;i++){
				GameObject g = go1.transform.GetChild(i).gameObject;
				pos1 = g.transform.position;
				
				
				float mag1x = pos1.x-pos.x;
				float mag1y = pos1.y-pos.y;
				float mag1z = pos1.z-pos.z;
				
				if(!X.Value){mag1x = 0;};
				if(!Y.Value){mag1y = 0;};
				if(!Z.Value){mag1z = 0;};
				
				float mag1 = Mathf.Sqrt(mag1x*mag1x+mag1y*mag1y+mag1z*mag1z);
				
				// The strict comparison keeps the earliest child in sibling order when two are
				// equally near. Example: owner at (0,0,0) with children at (3,4,0) and (0,0,6)
				// gives distances 5 and 6, so the first child is stored.
				if( mag1 < mag2 )
				{
					StoreGO.Value = g ;
					mag2 = mag1;
				}
			}
			Finish();
		}
	}
	
	// ====================================================================
	// ====================================================================
	// ====================================================================



	[Tooltip("Verification is anim plaing")]
	[ActionCategory("Caltavel_UniAction")]
	public class Caltavel_AnimZeroAction:FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;
		
		GameObject go,parent;
		
		public override void OnEnter()
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			// A root object has no parent, and this line throws for it.
			parent = go.transform.parent.gameObject;
			
			// Moving the parent first carries the child along, and zeroing the child's local
			// position afterwards puts it back on its old world spot. The child stays still on
			// screen while the parent now sits at that point; the child's siblings do move with
			// the parent.
			parent.transform.position=go.transform.position;
			go.transform.localPosition=Vector3.zero;
			
			Finish();
		}

	}	
	
	
	// ====================================================================
	// ====================================================================
	// ====================================================================



	[ActionCategory("Caltavel_Uni")]
	public class Caltavel_GetScenarString:FsmStateAction
	{
		public FsmString nameValue;
		public FsmString storeString;

		public FsmBool everyFrame;
		public override void OnEnter()
		{
			tryGet();
			// With everyFrame set the action stays active, and OnUpdate repeats the lookup every
			// frame.
			if(!everyFrame.Value) Finish();
		}
		 public override void OnUpdate()
        {
			tryGet();
        }

		void tryGet()
		{
			// Each call logs whether the key was found and the value it holds, so with everyFrame
			// set this writes log lines every frame.
			if(ScenarioPlayer.global_vars.ContainsKey(nameValue.Value))
			{
				Debug.Log("contains");
				string value;
				ScenarioPlayer.global_vars.TryGetValue(nameValue.Value, out value);
				Debug.Log(value);
				// A null or empty value leaves storeString unchanged, as does a missing key.
				if(value != null && value != string.Empty) storeString.Value = value;
			}
			else Debug.Log("dontContains");
		}		
	}



	// ====================================================================
	// ====================================================================
	// ====================================================================



	[ActionCategory("Caltavel_UniAction")]
	public class Caltavel_SetAlphaVar:FsmStateAction
	{
		public		FsmGameObject[]		objs;
		public		FsmFloat			alpha;
		public 		FsmBool				everyFrame;
		
		public override void OnEnter()
		{
			SetAlpha();
			if(!everyFrame.Value)Finish();
		}

		 public override void OnUpdate()
        {
            SetAlpha();
        }

		public void SetAlpha(){
			// Clamping writes back into the alpha Fsm variable itself, so an input of 1.4 leaves
			// the shared variable at 1.
			if(alpha.Value>1)alpha.Value=1;
			if(alpha.Value<0)alpha.Value=0;
			for(int i = 0;i<objs.Length;i++)
			{
				GameObject go = objs[i].Value;
				// Null entries in objs are skipped, but a non-null object without a Renderer
				// throws.
				if( go != null )
				{
					// Renderer.material gives the renderer its own material instance, so other
					// objects sharing the asset keep their color. Only the alpha channel is
					// replaced; RGB stay as they were.
					Color c = go.GetComponent<Renderer>().material.color;
					c.a = alpha.Value;
					go.GetComponent<Renderer>().material.color = c;
				}
			}
		}
	}



	// ====================================================================
	// ====================================================================
	// ====================================================================



	[ActionCategory("Caltavel_UniAction")]
	public class Caltavel_SetAnimTime:FsmStateAction
	{
		
		public		FsmOwnerDefault		owner;
		
		[UIHint(UIHint.Animation)]
		public		FsmString			animName;
		public		FsmFloat			animTime;
		public		FsmBool				normallize;
		public 		FsmBool				everyFrame;
		public		FsmBool				revertTime;
		
		GameObject	go;
		
		string		name;
		bool		norm;
		bool		every;
		bool		rev;
		
		/// <summary>
		/// Copies the inputs once, in OnEnter. OnUpdate reuses these cached values, so changes to
		/// animName, normallize, everyFrame or revertTime while the state runs have no effect,
		/// whereas animTime is read fresh on each call.
		/// </summary>
		public void RebaseVar(){
			go = Fsm.GetOwnerDefaultTarget(owner);
			name = animName.Value;
			norm = normallize.Value;
			every = everyFrame.Value;
			rev = revertTime.Value;
		}
		
		public void SetAnimTime(){
			float p = animTime.Value;
			// Reversal mirrors the time before any scaling. For a 2 s clip, normalized 0.25
			// reversed becomes 0.75 and then 1.5 s, and unnormalized 0.5 reversed gives 2 - 0.5 =
			// 1.5 s.
			if(rev){
				if(norm)p = 1 - p;
				else p = go.GetComponent<Animation>().GetClip(name).length - p;
			}
			if(norm)p *= go.GetComponent<Animation>().GetClip(name).length;
			// Enabling the state, sampling and disabling it again poses the object at exactly that
			// time without leaving the clip playing. The clip name must exist on the Animation
			// component, or these lookups fail.
			go.GetComponent<Animation>()[name].time = p;
			go.GetComponent<Animation>()[name].enabled = true;
			go.GetComponent<Animation>().Sample();
			go.GetComponent<Animation>()[name].enabled = false;
		}
		
		public override void OnEnter()
		{
			RebaseVar();
			SetAnimTime();
			if(!every)Finish();
		}
		
		public override void OnUpdate()
		{
			SetAnimTime();
		}	
		
	}



	// ====================================================================
	// ====================================================================
	// ====================================================================



	[Tooltip("Verification is anim plaing")]
	[ActionCategory("Monster_Animation")]
	public class AnimationIsPlaing:FsmStateAction
	{
		[Tooltip("The GameObject Clicked")]
		[RequiredField]
		public FsmOwnerDefault gameObject;
		[Tooltip("bool for store result")]
		[RequiredField]
		public FsmBool isPlaying;
		public	FsmBool EveryFrame;
		/// <summary>
		/// Resolved once in OnEnter and reused by OnUpdate.
		/// </summary>
		GameObject go;

		public override void OnEnter()
		{
			go = Fsm.GetOwnerDefaultTarget(gameObject);
			// Animation.isPlaying is true while any clip on the component is playing.
			isPlaying.Value = go.GetComponent<Animation>().isPlaying;
			if(!EveryFrame.Value) Finish();
		}
		
		public override void OnUpdate()
		{

			if(EveryFrame.Value) isPlaying.Value = go.GetComponent<Animation>().isPlaying;
		}
	}



	
	// ====================================================================
	// ====================================================================
	// ====================================================================
	
	
	
	[ActionCategory("Caltavel_Uni")]
	public class Aspect_SetFloat:FsmStateAction
	{
		public FsmFloat pad;
		public FsmFloat p4;
		public FsmFloat p5;
		
		public FsmFloat store;

		public override void OnEnter()
		{
			
			// A portrait aspect is inverted, so 0.75 and 1.333 both give about 1.333, and the
			// value used is at least 1.
			float aspect = Camera.main.aspect;
			if(aspect<1)aspect=1/aspect;
			
			// Below 1.5 the result blends pad toward p4 as aspect goes from 1.3 to 1.5, with pad
			// at 1.3 or less. From 1.5 it blends p4 toward p5, reaching p5 at 1.77 and staying
			// there. Example: 1.4 gives Clamp01(0.1)/0.2 = 0.5, halfway from pad to p4, and 1.635
			// lands halfway from p4 to p5. Both sides give p4 at 1.5, so there is no jump. Clamp01
			// applies before the division here, but this branch has aspect under 1.5, so the
			// factor still stays within 0 to 1.
			float final = (aspect<1.5f?
				               Mathf.Lerp(pad.Value, p4.Value, Mathf.Clamp01(aspect - 1.3f)/0.2f):
				
				               Mathf.Lerp(p4.Value, p5.Value, Mathf.Clamp01((aspect - 1.5f)/0.27f)));
			store.Value = final;
			Finish();
		}	
	}
	
	// ====================================================================
	// ====================================================================
	// ====================================================================
		
	
	
	[ActionCategory("Caltavel_Uni")]
	public class Aspect_SetPos:FsmStateAction
	{
		public FsmOwnerDefault own;
		public FsmVector3 pad;
		public FsmVector3 p4;
		public FsmVector3 p5;
		public Space space;
		public override void OnEnter()
		{
			Transform go = Fsm.GetOwnerDefaultTarget(own).transform;
			float aspect = Camera.main.aspect;
			if(aspect<1)aspect=1/aspect;
			
			// Same aspect mapping as Aspect_SetFloat, applied per component through Vector3.Lerp.
			Vector3 final = (aspect<1.5f?
				                Vector3.Lerp(pad.Value, p4.Value, Mathf.Clamp01(aspect - 1.3f)/0.2f):
				
				                Vector3.Lerp(p4.Value, p5.Value, Mathf.Clamp01((aspect - 1.5f)/0.27f)));
			
			// Self space, or a root object whose local and world positions agree, sets
			// localPosition. Otherwise the blended value is used as a world position.
			if(space==Space.Self||go.parent==null)go.localPosition = final;
			else go.position = final; 
				
			Finish();
		}	

	}
	
	// ====================================================================
	// ====================================================================
	// ====================================================================
	
	
	
	[ActionCategory("Caltavel_Uni")]
	public class Aspect_SetScale:FsmStateAction
	{
		public FsmOwnerDefault own;
		public FsmVector3 pad;
		public FsmVector3 p4;
		public FsmVector3 p5;
		public Space space;
		public override void OnEnter()
		{
			Transform go = Fsm.GetOwnerDefaultTarget(own).transform;
			float aspect = Camera.main.aspect;
			if(aspect<1)aspect=1/aspect;
			
			Vector3 final = (aspect<1.5f?
				                Vector3.Lerp(pad.Value, p4.Value, Mathf.Clamp01(aspect - 1.3f)/0.2f):
				
				                Vector3.Lerp(p4.Value, p5.Value, Mathf.Clamp01((aspect - 1.5f)/0.27f)));
			
			// In world space the target is divided by the parent's lossyScale on each axis. Under
			// a parent scaled (2,2,1), a wanted (4,4,1) becomes localScale (2,2,1). A zero parent
			// scale on an axis yields an infinite or NaN component.
			if(space==Space.Self||go.parent==null)go.localScale = final;
			else {
				final.x /= go.parent.lossyScale.x;
				final.y /= go.parent.lossyScale.y;
				final.z /= go.parent.lossyScale.z;
				go.localScale = final;
			}
			Finish();
		}	
	}
	
	// ====================================================================
	// ====================================================================
	// ====================================================================
	
	
	[ActionCategory("Caltavel_Uni")]
	public class Aspect_SetV3:FsmStateAction
	{
		public FsmVector3 pad;
		public FsmVector3 p4;
		public FsmVector3 p5;
		
		public FsmVector3 store;

		public override void OnEnter()
		{
			
			float aspect = Camera.main.aspect;
			if(aspect<1)aspect=1/aspect;
			
			// Stores the blended vector rather than applying it, using the same thresholds as the
			// other Aspect_ actions.
			Vector3 final = (aspect<1.5f?
				               Vector3.Lerp(pad.Value, p4.Value, Mathf.Clamp01(aspect - 1.3f)/0.2f):
				
				               Vector3.Lerp(p4.Value, p5.Value, Mathf.Clamp01((aspect - 1.5f)/0.27f)));
			store.Value = final;
			Finish();
		}	
	}

	// ====================================================================
	// ====================================================================
	// ====================================================================
	
	
	
	[ActionCategory("Caltavel_Uni")]
	public class Aspect_Set_Cam_Size:FsmStateAction
	{
		public FsmFloat pad;
		public FsmFloat p4;
		public FsmFloat p5;

		public override void OnEnter()
		{
			float aspect = Camera.main.aspect;
			if(aspect<1)aspect=1/aspect;
			
			// Clamp01 wraps the whole ratio in both branches, giving the same factors as
			// Aspect_SetFloat. The result replaces Camera.main.orthographicSize, which only
			// matters for an orthographic camera.
			float final = (aspect<1.5f?
				               Mathf.Lerp(pad.Value, p4.Value, Mathf.Clamp01((aspect - 1.3f)/0.2f)):
				
				               Mathf.Lerp(p4.Value, p5.Value, Mathf.Clamp01((aspect - 1.5f)/0.27f)));
				               
			Camera.main.orthographicSize = final;
			Finish();
		}	

	}
	
	// ====================================================================
	// ====================================================================
	// ====================================================================
	
	
	



	[ActionCategory("Caltavel_UniAction")]
	public class BOX_SortChildByXPos:FsmStateAction
	{
		
		public		FsmOwnerDefault		owner;
		
		
		/// <summary>
		/// Filled in OnEnter and consumed by Sort, so Sort relies on OnEnter having run first.
		/// </summary>
		int count;
		Transform[] transforms;
		GameObject	go, temp;
		
		public override void OnEnter()
		{
			
			go = Fsm.GetOwnerDefaultTarget(owner);
			
			count = go.transform.childCount;
			
			transforms = new Transform[count];
			
			for(int i =0;i<count;i++)
			{
				transforms[i] = go.transform.GetChild(i);
			}
			
			Sort();
			Finish();
		}
		
		public void Sort(){
			// Bubble sort by world x, ascending. The strict comparison never swaps equal x values,
			// so ties keep their sibling order.
			for(int r = 0;r<count-1;r++){
				for(int i =0; i<count-1-r;i++){
					if(transforms[i].position.x>transforms[i+1].position.x){
						Transform t = transforms[i];
						transforms[i] = transforms[i+1];
						transforms[i+1] = t;
						}
					}
				}
			
			// Setting parent appends a child as the last sibling. Moving every child out to a
			// temporary root object and back in sorted sequence therefore rebuilds the sibling
			// order from smallest to largest x, and world positions are kept across both moves.
			temp = new GameObject();
			
			for(int r = 0;r<count;r++){
				transforms[r].parent = temp.transform;
				}
				
			for(int r = 0;r<count;r++){
				transforms[r].parent = go.transform;
				}
			
			// Destroy is deferred to the end of the frame. temp is empty by then, so no child goes
			// with it.
			GameObject.Destroy(temp);
			}

	}


	// ====================================================================
	// ====================================================================
	// ====================================================================
	
	

	[ActionCategory("Monster_Logic")]
	public class ButtonsAnimController:FsmStateAction
	{
		public FsmOwnerDefault 		goWithMonsters;
		public FsmGameObject		Bobr;
		public FsmInt				needToPaint;
		public FsmInt				length;
		public FsmVector3			zeroPositionMonster;
		public FsmEvent				inEvent;
		public FsmEvent				outEvent;
		public FsmBool				inOrOut;
		/// <summary>
		/// Set by OnUpdate while Bobr's x changes between frames, and cleared once Bobr settles on
		/// a multiple of length.
		/// </summary>
		public FsmBool				moving;
		
		GameObject					go;
		int							targetMonster;
		/// <summary>
		/// Carries over between frames. If MathTargetMonster finds no candidate, it keeps its
		/// previous value.
		/// </summary>
		bool						paintedMonster;
		
		float 						bobrX;
		float						lastBobrX;
		
		public override void OnEnter()
		{
			// There is no Finish call, so the action stays active and OnUpdate runs every frame.
			go = Fsm.GetOwnerDefaultTarget(goWithMonsters);
		}
		public override void OnUpdate()
		{
			bobrX = Bobr.Value.transform.position.x;
			
			// An x unchanged since the last frame means Bobr has stopped. Only a stop whose
			// truncated x divides by length counts: with length 4, x 8.3 truncates to 8 and
			// passes, while 9.0 does not. A zero length throws DivideByZeroException.
			if( bobrX == lastBobrX){
				if((int)bobrX%length.Value==0&&moving.Value){
					MathTargetMonster();
					if(paintedMonster){
						// inOrOut records which event was sent last, so inEvent and outEvent each
						// fire once per change rather than on every stop.
						if(!inOrOut.Value){
							inOrOut.Value = true;
							Fsm.Event(inEvent);
							}
						}
					else{
						if(inOrOut.Value ){
							inOrOut.Value = false;
							Fsm.Event(outEvent);
							}
						}
					// moving is only cleared here. A stop off the grid keeps it true, and the
					// check repeats each frame until Bobr moves on.
					moving.Value=false;
					}
				}
			else moving.Value = true;
			
			// lastBobrX starts at 0, so a Bobr resting at x 0 on the first frame already counts as
			// stopped.
			lastBobrX = bobrX;
		}
		void MathTargetMonster(){
			float mag2 = 99999;
			int numMag = 1;
			
			// Skips the first and last child of goWithMonsters. Every other child must have the
			// nested path GetChild(0), GetChild(4), GetChild(0), or GetChild throws.
			for(int i =1;i<go.transform.childCount-1;i++)
			{
				Transform numberMarker = go.transform.GetChild(i).GetChild(0).GetChild(4).GetChild(0);
				
				// Distance from zeroPositionMonster is measured in XY only. The nearest marker
				// wins, and the earliest one wins on ties.
				Vector3 posMonster = zeroPositionMonster.Value - numberMarker.position;
				posMonster.z = 0;
				
				if(posMonster.magnitude < mag2)
				{
					mag2 = posMonster.magnitude;
					int result = int.Parse(string.Empty + numberMarker.name[0]);
					// Reads the number like the other actions, but treats a '0' as meaning 10 only
					// after a leading '1'.
					if(result == 1)if(numberMarker.name[1]== '0')result=10;
					numMag = result;
					// The monster counts as painted when the object FindChild returns for a name
					// such as "3_NUM" is inactive.
					paintedMonster = !go.FindChild(numMag + "_NUM").activeSelf;
				}
			}
			
			targetMonster = numMag;
		}
	}



	// ====================================================================
	// ====================================================================
	// ====================================================================
		
	
	
	[ActionCategory("Monster_Logic")]
	public class ChangeTapDataScrollController:FsmStateAction
	{
		public	FsmGameObject 	right;
		public	FsmGameObject 	left;
		public	FsmGameObject 	center;
		public	FsmGameObject 	bobr;
		public override void OnEnter()
		{
			MonstersScrollController tapData = bobr.Value.GetComponent<MonstersScrollController>();
			
			// A null Fsm value leaves the matching tap entry as it was, so a single side can be
			// updated alone.
			if(right.Value != null)tapData.tapObjects.tapRight = right.Value;
			if(left.Value != null)tapData.tapObjects.tapLeft = left.Value;
			if(center.Value != null)tapData.tapObjects.tapCenter = center.Value;
			
			Finish();
		}
	}




	// ====================================================================
	// ====================================================================
	// ====================================================================
	
	
	
	[Tooltip("change to corr")]
	[ActionCategory("Monster_GameObject")]
	public class ChangerToCorrectNum:FsmStateAction
	{
		[RequiredField]
		public FsmOwnerDefault gameObject;
		public FsmGameObject storeResult;
		[Tooltip("The Correct Number")]
		public FsmInt	 CorrectNumber;
		[Tooltip("The Wait Time")]
		public FsmFloat	 TimeForWait;
		[Tooltip("Bool for first round")]
		public FsmBool IsThisFirstRound = true;

		public override void OnEnter()
		{
			// Wait time falls as the number rises and is scaled by a random 0.8 to 1.2:
			// CorrectNumber 5 gives 1.5 times that factor, so 1.2 to 1.8. It is set even when the
			// lookup below returns early.
			TimeForWait.Value =(2-CorrectNumber.Value*0.1f)*(.8f+Random.value*.4f);
			DoGetRandomChild();
			Finish();
		}
		
		private void DoGetRandomChild()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			if( go == null )
			{
				return;
			}
			
			int child_count = go.transform.childCount;
			if( child_count == 0 )
			{
				return;
			}
			// The chance of choosing the correct object is 0.6 - 0.02 × CorrectNumber, which is
			// 0.5 for 5, and the first round always chooses it. The flag is cleared only on this
			// branch, so a null or childless owner leaves it set. When this branch is skipped,
			// storeResult keeps its earlier value.
			if(Random.value<(0.6f-CorrectNumber.Value*0.02f)||IsThisFirstRound.Value)
			{
				IsThisFirstRound.Value = false;
				GameObject correctChild = go.FindChild(CorrectNumber.Value.ToString() + "_NUM");
				// A missing child also leaves storeResult unchanged.
				if(correctChild)storeResult.Value = correctChild;
			}
		}
	}



	// ====================================================================
	// ====================================================================
	// ====================================================================



	[ActionCategory("Monster_Logic")]
	public class CheckFourLiteVerGame:FsmStateAction
	{
		public FsmInt NeedNum;
		public FsmBool isItFullVer;
		public FsmBool oneGameBool;
		public FsmEvent trueEv;
		public override void OnEnter()
		{
			// Sends trueEv only when NeedNum is 4 and both flags are false. In every case the
			// action then finishes.
			if(NeedNum.Value==4&&!isItFullVer.Value && !oneGameBool.Value)
			{
				Fsm.Event(trueEv);
			}
			Finish();
		}
	}



	// ====================================================================
	// ====================================================================
	// ====================================================================
	
	
	
	[Tooltip("change to corr")]
	[ActionCategory("Monster_Vector3")]
	public class CheckPosForPikabooGO:FsmStateAction
	{
		public FsmVector3 posToTest;
		public FsmGameObject Parent1;
		public FsmGameObject Parent2;
		public FsmFloat distance;
		public FsmBool storeValue;

		Vector3 thisPos, otherPos;
		bool good = true;
		public override void OnEnter()
		{
			// good is a field, so it is reset on each entry. Both parents must be set, or reading
			// childCount throws.
			storeValue.Value = true;
			good = true;
			GameObject P1 = Parent1.Value;
			GameObject P2 = Parent2.Value;
			int	P1childrenCount	= P1.transform.childCount;
			int	P2childrenCount	= P2.transform.childCount;
			if(P1childrenCount>0){
				for(int i = 0; i<P1childrenCount; i++)
				{
					// Any child of either parent closer than distance marks the spot as taken.
					// With no children at all, the result stays true.
					if(CheckDistance(posToTest.Value - P1.transform.GetChild(i).position))good = false;
				}
			}
			if(P2childrenCount>0){
				for(int i = 0; i<P2childrenCount; i++)
				{
					if(CheckDistance(posToTest.Value - P2.transform.GetChild(i).position))good = false;
				}
			}
			
			storeValue.Value = good;
			Finish();
		}
		public bool CheckDistance(Vector3 V1){
			// Only x and y count. posToTest (0,0,5) and a child at (3,4,-2) are 5 apart, so that
			// child is not close with distance 5 but is close with 5.1.
			float length = Mathf.Sqrt(V1.x*V1.x+V1.y*V1.y);
			return (length<distance.Value);
		}
	}


	// ====================================================================
	// ====================================================================
	// ====================================================================
	



	[Tooltip("Verification is anim plaing")]
	[ActionCategory("Monster_Color")]
	public class ColorForLevel:FsmStateAction
	{
		[RequiredField]
		[Tooltip("The GameObject Clicked")]
		public FsmOwnerDefault gameObject;
		
		[RequiredField]
		[Tooltip("bool for store result")]
		public FsmInt	 Num;
		
		
		/// <summary>
		/// The four tables hold channel values on a 0–255 scale, 11 entries each, indexed by Num.
		/// </summary>
		float[]r = new float[]{0,0xe1,0xfb,0x1a,0x08,0xff,0xff,0xff,0xbc,0x53,0x00};
		float[]g = new float[]{0,0x0f,0x4b,0xfb,0x5b,0x08,0xca,0x3a,0xff,0x00,0xca};
		float[]b = new float[]{0,0xca,0x07,0x07,0xff,0x89,0x03,0x00,0x00,0xff,0xff};
		float[]a = new float[]{0,0xd7,0xde,0xde,0xde,0xb7,0xb7,0xe0,0xe0,0xc0,0xca};
		public UnityEngine.Color Colors(int n){
			
			// Each channel is divided by 255 to fit Color's 0–1 range.
			return new UnityEngine.Color(r[n]/255,g[n]/255,b[n]/255,a[n]/255);
		}
		
		Color Color;
		GameObject go;
		public override void OnEnter()
		{
			// The empty catch swallows any failure, such as Num outside 0–10, a missing target or
			// a missing Renderer. The color is then left unchanged, and the action still finishes.
			try{
				go = Fsm.GetOwnerDefaultTarget(gameObject);
				go.GetComponent<Renderer>().material.color = Colors(Num.Value);
			}catch{}
			
			Finish();
		}
	}
	// ====================================================================
	// ====================================================================
	// ====================================================================



	[ActionCategory("Monster_GameObject")]
	public class CorrectRandomizerNums:FsmStateAction
	{
		public FsmGameObject		num;
		public FsmInt				corrNum;
		public FsmInt				uncorrNum;
		public FsmInt				needNum;
	
		public FsmEvent 			replayEv;
		
		GameObject					go;
		
		bool						isTrue;
	
		public override void OnEnter()
		{
			go = num.Value;
			// Same name parsing as AddBoolToRightObj: "3..." gives 3, and a '0' as the second
			// character gives 10.
			int result = int.Parse(string.Empty + go.name[0]);
			if(go.name[1]== '0')result=10;
			isTrue = (result == needNum.Value);
			// corrNum and uncorrNum count a streak of correct or incorrect picks, and each is
			// reset by the other. When a counter is already 2, a third pick of the same kind sends
			// replayEv and leaves both counters as they are. Example: 0, 1, 2, then replay.
			if(isTrue){
				if(corrNum.Value >1)Fsm.Event(replayEv);
				else{
					corrNum.Value++;
					uncorrNum.Value = 0;
					}
				}
			else{
				if(uncorrNum.Value >1)Fsm.Event(replayEv);
				else{
					uncorrNum.Value++;
					corrNum.Value = 0;
					}
				}
			
			Finish();
		}
	}
	
	// ====================================================================
	// ====================================================================
	// ====================================================================
	
	
	[ActionCategory("Monster_GameObject")]
	[Tooltip("Verification is anim plaing")]
	public class DestroyAllChildrenGO:FsmStateAction
	{
		public FsmOwnerDefault gameObject;
		public override void OnEnter()
		{
			GameObject go = Fsm.GetOwnerDefaultTarget(gameObject);
			int num  =go.transform.childCount;
			if(num>0){
				// Destroy takes effect at the end of the frame, so childCount and the child
				// indices stay valid throughout the loop, and the children still exist until then.
				for(int i = num-1; i>=0; i--)
				{
					var buffer = go.transform.GetChild(i).gameObject;
					GameObject.Destroy(buffer);
				}
			}
			Finish();

		}
	}
	// ====================================================================
	// ====================================================================
	// ====================================================================



	[ActionCategory("Monster_Level")]
	public class FadingAndLoadLevelAction:FsmStateAction
	{
		//	1 загрузить, 0 наложить, 2 наложить наоборот
		public FsmInt someShit;
		public FsmFloat fadingTime;
		public FsmGameObject storeFad;



		public override void OnEnter()
		{

			// Values other than 0, 1 and 2 do nothing before the action finishes.
			switch(someShit.Value)
			{
			case 0:
				GameObject fadingGO;

				// The quad matches the main camera's orthographic view: size 5 at aspect 1.5 gives
				// 15 by 10 units. The WhiteFade resource must exist and load as a Texture, because
				// CreateObject reads its name.
				fadingGO = CreateObject(Resources.Load("WhiteFade") as Texture,new Vector2(Camera.main.orthographicSize*Camera.main.aspect*2, Camera.main.orthographicSize*2), "Unlit/AlphaSelfIllumWithFade");
				Appear_Disappear yoba = fadingGO.AddComponent<Appear_Disappear>();
				yoba.appear = true;
				yoba.time = fadingTime.Value;
				// Placed one unit along world +Z from the camera, not along the camera's own
				// facing.
				fadingGO.transform.position = Camera.main.transform.position + Vector3.forward;
				storeFad.Value = fadingGO;

				break;
			case 2:
				fadingGO = CreateObject(Resources.Load("WhiteFade") as Texture,new Vector2(Camera.main.orthographicSize*Camera.main.aspect*2, Camera.main.orthographicSize*2), "Unlit/AlphaSelfIllumWithFade");
				// Same setup as case 0 with appear set to false. Storing the object lets later
				// states reach it.
				yoba = fadingGO.AddComponent<Appear_Disappear>();
				yoba.appear = false;
				yoba.time = fadingTime.Value;
				fadingGO.transform.position = Camera.main.transform.position + Vector3.forward;
				storeFad.Value = fadingGO;
				break;
			case 1:
				// Starts loading build index 1 additively and finishes at once, without waiting
				// for the load.
				Application.LoadLevelAdditiveAsync(1);
				break;				
			}
			Finish();
		}
		
		GameObject CreateObject(Texture tex, Vector2 meshSize, string shadName="Unlit/AlphaSelfIllumWithFade"){
			
			Vector3[] vert ;
			// Corners run bottom-left, top-left, top-right, bottom-right around the origin. The
			// UVs follow the same order, so the texture maps unflipped; the Vector2 corners become
			// Vector3 with z 0.
			Vector2[] uv = new Vector2[4]{new Vector2(0,0),new Vector2(0,1),new Vector2(1,1),new Vector2(1,0)};
			vert = new Vector3[4]{-meshSize/2,new Vector2(-meshSize.x/2, meshSize.y/2),meshSize/2,new Vector2(meshSize.x/2, -meshSize.y/2)};
			
			// Two triangles wound clockwise as seen from negative Z, so the quad's front faces a
			// camera looking along +Z.
			int[] triangles = new int[]{0,1,2,0,2,3};
			
			GameObject r = new GameObject();
			MeshFilter mF = r.AddComponent<MeshFilter>();
			
			Mesh MF = new Mesh();
			MF.name = tex.name + "_Mesh";
			MF.vertices = vert;
			MF.uv = uv;
			MF.triangles = triangles;
			mF.mesh = MF;
			
			// Shader.Find returns null for a shader name that is not included in the build.
			Material mat = new Material(Shader.Find(shadName));
			mat.name = tex.name + "_Mat";
			mat.mainTexture = tex;
			MeshRenderer mR = r.AddComponent<MeshRenderer>();
			
			mR.material = mat;	
			
			
			return r;
		}
	}


	// ====================================================================
	// ====================================================================
	// ====================================================================
	
	
}
