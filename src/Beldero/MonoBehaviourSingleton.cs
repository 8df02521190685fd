using UnityEngine;

namespace Beldero.Utils
{
	/// <summary>
	/// The one T of the scene: the one found there, else made on a new GameObject.
	/// </summary>
	public class MonoBehaviourSingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T _instance;

		public static T Instance {
			get {
				if(_instance == null) {
					_instance = FindObjectOfType<T>();
					if(_instance == null) {
						_instance = new GameObject(typeof(T).Name).AddComponent<T>();
					}
				}
				return _instance;
			}
		}
	}
}
