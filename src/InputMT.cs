using UnityEngine;

/// <summary>
/// The mouse: the real one while the MouseEmulator takes user input (or there is none), the emulated one when not.
/// </summary>
public static class InputMT
{
	private static MouseEmulator Emulated {
		get {
			MouseEmulator emulator = Object.FindObjectOfType<MouseEmulator>();
			return emulator != null && !emulator.UserInput ? emulator : null;
		}
	}

	public static Vector3 mousePosition {
		get {
			MouseEmulator emulator = Emulated;
			return emulator != null ? emulator.mousePosition : Input.mousePosition;
		}
	}

	public static bool GetMouseButton(int button)
	{
		MouseEmulator emulator = Emulated;
		return emulator != null ? emulator.GetMouseButton(button) : Input.GetMouseButton(button);
	}

	public static bool GetMouseButtonUp(int button)
	{
		MouseEmulator emulator = Emulated;
		return emulator != null ? emulator.GetMouseButtonUp(button) : Input.GetMouseButtonUp(button);
	}
}
