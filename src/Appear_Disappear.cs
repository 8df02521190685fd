/*
 * Fades the material colour from transparent to opaque white, or back, after a delay, then removes
 * this component on fade-in or destroys the object on fade-out.
 */
using UnityEngine;

public class Appear_Disappear : MonoBehaviour
{
	public bool appear = false;
	public float delay = 0;
	public float time = 1;
	public string colorPropName = "_Color";

	Material mat;
	float t;

	void Start ()
	{
		mat = GetComponent<Renderer>().material;
		mat.SetColor(colorPropName,appear?new Color(1,1,1,0):Color.white);
		
		t = Time.timeSinceLevelLoad;
	}
	
	
	void Update ()
	{
		// Fade progress; delay 1 and time 2 give 0.5 two seconds after Start.
		float deltaT = (Time.timeSinceLevelLoad - t - delay)/time;
		
		if(deltaT<0)
			return;
		
	
		if(deltaT<1)
		{
			mat.SetColor(colorPropName,Color.Lerp(new Color(1,1,1,0),Color.white,appear?(deltaT):(1-deltaT)));
			return;
		}
	
		mat.SetColor(colorPropName,appear?Color.white:new Color(1,1,1,0));
		
		if(!appear)
		{
			Destroy(gameObject);
			return;
		}
		
		DestroyObject(this);
	}
}
