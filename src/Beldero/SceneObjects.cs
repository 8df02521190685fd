using UnityEngine;
using UnityEngine.SceneManagement;

namespace Beldero.Utils
{
	public static class SceneObjects
	{
		/// <summary>
		/// The first T on the scene's root objects (in their children too when searchChildren); inactive ones count
		/// when includeInactive.
		/// </summary>
		public static T FirstComponent<T>(bool includeInactive, bool searchChildren) where T : Component
		{
			foreach(GameObject root in SceneManager.GetActiveScene().GetRootGameObjects()) {
				if(searchChildren) {
					T[] found = root.GetComponentsInChildren<T>(includeInactive);
					if(found.Length > 0) return found[0];
				} else if(includeInactive || root.activeInHierarchy) {
					T found = root.GetComponent<T>();
					if(found != null) return found;
				}
			}
			return null;
		}
	}
}
