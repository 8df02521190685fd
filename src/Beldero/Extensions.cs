/*
 * Helpers on engine types. MarkGC hands a material to the scene's SceneGarbage, found or made on
 * demand, whose OnDestroy destroys every listed item, so marked materials go with that object's
 * scene. The rest are component-wise Vector2 maths, alpha replacement on a Color copy, Rect
 * accessors and 2D/3D conversion.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Beldero.Utils
{
	public static class Extensions
	{
		/// <summary>
		/// Destroys the material with the scene.
		/// </summary>
		public static Material MarkGC(this Material material)
		{
			MonoBehaviourSingleton<SceneGarbage>.Instance.items.Add(material);
			return material;
		}

		public static Color SetA(this Color color, float a)
		{
			// Color is a struct passed by value, so the caller's color keeps its alpha; only the
			// returned copy changes.
			color.a = a;
			return color;
		}

		public static Vector2 min(this Rect rect)
		{
			return rect.min;
		}

		public static Vector2 size(this Rect rect)
		{
			return rect.size;
		}

		public static Vector2 Div(this Vector2 a, Vector2 b)
		{
			return new Vector2(a.x / b.x, a.y / b.y);
		}

		public static Vector2 Mul(this Vector2 a, Vector2 b)
		{
			return new Vector2(a.x * b.x, a.y * b.y);
		}

		public static Vector3 To3D(this Vector2 v)
		{
			return new Vector3(v.x, v.y, 0f);
		}

		public static Vector2 To2D(this Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}

	/// <summary>
	/// Holds objects marked by MarkGC and destroys them when the scene goes.
	/// </summary>
	public class SceneGarbage : MonoBehaviour
	{
		public readonly List<Object> items = new List<Object>();

		private void OnDestroy()
		{
			foreach(Object item in items) {
				Destroy(item);
			}
		}
	}
}
