using UnityEngine;

/// <summary>
/// A mouse driven by code. While UserInput is off, InputMT reads this mouse instead of the real one;
/// a driver sets it off each frame.
/// </summary>
public class MouseEmulator : Beldero.Utils.MonoBehaviourSingleton<MouseEmulator>
{
	private int _userInputOffFrame = -2;

	/// <summary>
	/// Off when set off in this frame or the last one; the real mouse comes back once a frame passes without it.
	/// </summary>
	public bool UserInput {
		get { return Time.frameCount > _userInputOffFrame + 1; }
		set { _userInputOffFrame = value ? -2 : Time.frameCount; }
	}

	private Vector3 _position;
	private readonly bool[] _buttons = new bool[3];
	private readonly bool[] _lastButtons = new bool[3];

	/// <summary>
	/// The emulated mouse in screen pixels.
	/// </summary>
	public Vector3 mousePosition {
		get { return _position; }
	}

	/// <summary>
	/// Puts the mouse over a world point.
	/// </summary>
	public void SetPos(Vector3 worldPoint)
	{
		_position = Camera.main.WorldToScreenPoint(worldPoint);
		_position.z = 0f;
	}

	public void SetButton(int button, bool down)
	{
		_buttons[button] = down;
	}

	public bool GetMouseButton(int button)
	{
		return _buttons[button];
	}

	public bool GetMouseButtonUp(int button)
	{
		return !_buttons[button] && _lastButtons[button];
	}

	private void LateUpdate()
	{
		_buttons.CopyTo(_lastButtons, 0);
	}
}
