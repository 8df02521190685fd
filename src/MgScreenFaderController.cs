using UnityEngine;

/// <summary>
/// A full-screen overlay in front of the main camera that fades the screen out (to opaque) or in (to clear).
/// </summary>
public class MgScreenFaderController : MonoBehaviour
{
	private static MgScreenFaderController _fader;

	private float _from;
	private float _to;
	private float _time;
	private float _start;
	private Material _material;

	public float alpha {
		get { return _material.color.a; }
	}

	/// <summary>
	/// OutContinued fades from clear to opaque and stays; In fades from opaque to clear and then goes.
	/// </summary>
	public static MgScreenFaderController Run(MageAppFadingMode mode, float seconds)
	{
		Camera cam = Camera.main;
		if(_fader == null) {
			var go = new GameObject("ScreenFader");
			go.transform.parent = cam.transform;
			go.transform.localPosition = new Vector3(0, 0, cam.nearClipPlane + 0.01f);
			go.transform.localRotation = Quaternion.identity;
			go.transform.localScale = new Vector3(2 * cam.orthographicSize * cam.aspect, 2 * cam.orthographicSize, 1);
			Mesh quad = new Mesh();
			quad.vertices = new Vector3[] { new Vector3(-0.5f, -0.5f, 0), new Vector3(-0.5f, 0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(0.5f, -0.5f, 0) };
			quad.triangles = new int[] { 0, 1, 2, 0, 2, 3 };
			go.AddComponent<MeshFilter>().mesh = quad;
			_fader = go.AddComponent<MgScreenFaderController>();
			_fader._material = go.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Sprites/Default"));
			_fader._material.renderQueue = 5000;
		}
		_fader._from = mode == MageAppFadingMode.In ? 1f : 0f;
		_fader._to = 1f - _fader._from;
		_fader._time = seconds;
		_fader._start = Time.time;
		_fader.SetAlpha(_fader._from);
		return _fader;
	}

	private void SetAlpha(float a)
	{
		_material.color = new Color(0, 0, 0, a);
	}

	private void Update()
	{
		float t = _time > 0 ? (Time.time - _start) / _time : 1f;
		SetAlpha(Mathf.Lerp(_from, _to, t));
		if(t >= 1f && _to == 0f) {
			Destroy(gameObject);
			_fader = null;
		}
	}
}
