using UnityEngine;

/// <summary>
/// Extensions that the game's scripts call on engine and .NET types.
/// </summary>
public static class MgExtensions
{
	/// <summary>
	/// A descendant of that name at any depth, active or not; null when none.
	/// </summary>
	public static GameObject FindChild(this GameObject go, string name)
	{
		foreach (Transform child in go.transform)
		{
			if (child.name == name) return child.gameObject;
			GameObject found = child.gameObject.FindChild(name);
			if (found != null) return found;
		}
		return null;
	}
}
