using System;
using UnityEngine;

/// <summary>
/// A button on a collider: a click runs DoTouch unless DoBreakTouch says no.
/// </summary>
public class ButtonWidget : MonoBehaviour
{
	[Serializable]
	public class WidgetSettings
	{
		public bool parentalGate;
		public bool canExecute = true;
	}

	/// <summary>
	/// Presses under way on all buttons.
	/// </summary>
	public static int countTouchInProcess;

	public WidgetSettings widgetSettings = new WidgetSettings();

	private bool _pressed;
	private bool _released;

	//---------------------------------------------
	// ButtonWidget region
	protected virtual void DoAwake()
	{
	}

	protected virtual void DoStart()
	{
	}

	protected virtual bool DoBreakTouch()
	{
		return false;
	}

	protected virtual void DoTouch()
	{
	}

	protected virtual void DoDestroy()
	{
	}

	//---------------------------------------------
	// MonoBehaviour region
	private void Awake()
	{
		DoAwake();
	}

	private void Start()
	{
		DoStart();
	}

	private void OnMouseDown()
	{
		_released = false;
		if(DoBreakTouch()) {
			return;
		}
		_pressed = true;
		countTouchInProcess++;
	}

	private void OnMouseUp()
	{
		if(!_pressed) {
			return;
		}
		_pressed = false;
		_released = true;
		countTouchInProcess--;
	}

	private void OnMouseUpAsButton()
	{
		if(!_released) {
			return;
		}
		_released = false;
		if(!DoBreakTouch()) {
			DoTouch();
		}
	}

	private void OnDestroy()
	{
		if(_pressed) {
			countTouchInProcess--;
		}
		DoDestroy();
	}
}
