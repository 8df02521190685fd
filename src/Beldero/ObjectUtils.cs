/*
 * Builds a new Material from source, so edits leave source unchanged.
 */
using UnityEngine;

namespace Beldero.Utils
{
	public static class ObjectUtils
	{
		public static Material CopyMaterial(Material source)
		{
			return new Material(source);
		}
	}
}
