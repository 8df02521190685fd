using System;
using System.Collections.Generic;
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

	/// <summary>
	/// The value for key, or fallback when the key is not there.
	/// </summary>
	public static V SafeGet<K, V>(this Dictionary<K, V> dict, K key, V fallback)
	{
		V value;
		return dict.TryGetValue(key, out value) ? value : fallback;
	}

	public static void SafeSet<K, V>(this Dictionary<K, V> dict, K key, V value)
	{
		dict[key] = value;
	}

	/// <summary>
	/// The message with the time before it.
	/// </summary>
	public static string AddTime(this string message)
	{
		return DateTime.Now.ToString("HH:mm:ss.fff") + " " + message;
	}
}
