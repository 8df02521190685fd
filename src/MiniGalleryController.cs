using UnityEngine;

/// <summary>
/// The mini-game gallery's shared state.
/// </summary>
public class MiniGalleryController : MonoBehaviour
{
	/// <summary>
	/// A mini game is starting or running.
	/// </summary>
	public static bool isRunningItem;

	/// <summary>
	/// The packs are being scrolled.
	/// </summary>
	public static bool isMovingPack;
}
