using UnityEngine;

/// <summary>
/// A behaviour of which one lives for the whole app: kept across scene loads, made on demand.
/// </summary>
public class GlobalSingletonBehaviour<T> : MonoBehaviour where T : GlobalSingletonBehaviour<T>
{
	protected static T _instance;

	//---------------------------------------------
	// Properties region
	public static T instance {
		get {
			if(_instance == null) {
				new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return _instance;
		}
	}

	public static T Instance {
		get { return instance; }
	}

	//---------------------------------------------
	// Function region
	/// <summary>
	/// Destroys the live instance: its GameObject too, unless keepGameObject.
	/// </summary>
	public static void Release(bool keepGameObject)
	{
		if(_instance != null) {
			if(keepGameObject) {
				Destroy(_instance);
			} else {
				Destroy(_instance.gameObject);
			}
		}
		_instance = null;
	}

	protected virtual void DoAwake()
	{
	}

	//---------------------------------------------
	// MonoBehaviour region
	private void Awake()
	{
		if(_instance != null && _instance != this) {
			Destroy(this.gameObject);
			return;
		}
		_instance = (T)this;
		DontDestroyOnLoad(this.gameObject);
		this.DoAwake();
	}
}
