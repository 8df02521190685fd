using UnityEngine;

namespace Bini.Utils
{
	public static class ObjectUtils
	{
		/// <summary>
		/// Whether the pointer (the mouse for touchIndex -1) lies over the object's renderer, seen by camera
		/// (the main camera for null).
		/// </summary>
		public static bool DetectSpriteCollision(Transform transform, int touchIndex, Camera camera)
		{
			if(camera == null) {
				camera = Camera.main;
			}
			Renderer renderer = transform.GetComponent<Renderer>();
			if(camera == null || renderer == null) {
				return false;
			}
			Vector3 point = camera.ScreenToWorldPoint(Input.mousePosition);
			Bounds bounds = renderer.bounds;
			return point.x >= bounds.min.x && point.x <= bounds.max.x && point.y >= bounds.min.y && point.y <= bounds.max.y;
		}
	}
}
