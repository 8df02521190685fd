using UnityEngine;

/// <summary>
/// A mouse driven by code. While UserInput is off, InputMT reads this mouse instead of the real one.
/// </summary>
public class MouseEmulator : Beldero.Utils.MonoBehaviourSingleton<MouseEmulator>
{
	public bool UserInput = true;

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
