/*
 * Scrolls a horizontal strip of items by moving this object's local X with TouchKit gestures. A
 * pan drags the strip. When the pan ends, the strip snaps to a whole slot, moved further by a
 * recent swipe. A tap either fires a PlayMaker event on the centre item or steps one slot. Slots
 * are _itemWFull apart. Move coroutines share the flags _smoothIsMoving, _isMovingItem, _tapLock
 * and _isMoveItems, which block other input while they are set.
 */
using FullInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MonstersScrollController : BaseBehavior
{
	[Serializable]
	public class TapData
	{
		public GameObject tapLeft;

		public GameObject tapCenter;

		public GameObject tapRight;
	}

	public Camera workCamera;

	[Comment("Объекты для тапа")]
	public TapData tapObjects;

	public float itemWidth = 800f;

	public float scaleSwipeVelocity = 0.5f;

	/// <summary>
	/// The easing exponent in t^powerMoving; values below 1 start fast and slow toward the end.
	/// </summary>
	public float powerMoving = 0.5f;

	/// <summary>
	/// A swipe adds a multi-slot shift only if the pan ends within this many seconds of it.
	/// </summary>
	private float timeSwipeReaction = 0.25f;

	public float thresholdPan = 24f;

	/// <summary>
	/// This is the default gap, stored under AspectOthers; Start replaces it with the gap for the
	/// current aspect.
	/// </summary>
	private float _itemDistance = 240f;

	private Vector3 _zeroPosition;

	private Dictionary<MageAppAspectRatio, float> _itemDistanceByAspect;

	private float _colliderDistance = 1000f;

	/// <summary>
	/// A pan drag is ignored while the touch is over any of these colliders; if the array is empty,
	/// Start fills it from objects tagged TKIgnoreBound.
	/// </summary>
	public GameObject[] tkIgnoreBounds;

	private AppState _appState;

	private TKTapRecognizer _tapRecognizer;

	private TKSwipeRecognizer _swipeRecognizer;

	private TKPanRecognizer _panRecognizer;

	private float _itemWFull;

	private Vector3 __touchLocation = Vector3.zero;

	private bool _smoothIsMoving;

	private RaycastHit __hit;

	private Vector3 _v_cached;

	private bool _tapLock;

	private bool _isMovingItem;

	private bool _isMoveItems;

	/// <summary>
	/// The getter creates the map on first use and always adds an AspectOthers entry, so Start's
	/// fallback lookup finds a value.
	/// </summary>
	public Dictionary<MageAppAspectRatio, float> ItemDistanceByAspect
	{
		get
		{
			if (_itemDistanceByAspect == null)
			{
				_itemDistanceByAspect = new Dictionary<MageAppAspectRatio, float>();
			}
			if (!_itemDistanceByAspect.ContainsKey(MageAppAspectRatio.AspectOthers))
			{
				_itemDistanceByAspect.Add(MageAppAspectRatio.AspectOthers, _itemDistance);
			}
			return _itemDistanceByAspect;
		}
		set
		{
			_itemDistanceByAspect = value;
		}
	}

	private bool TouchInLockArea(Vector2 touchLocation)
	{
		__touchLocation.x = touchLocation.x;
		__touchLocation.y = touchLocation.y;
		Ray ray = workCamera.ScreenPointToRay(__touchLocation);
		for (int i = 0; i < tkIgnoreBounds.Length; i++)
		{
			if (!(tkIgnoreBounds[i] == null) && tkIgnoreBounds[i].GetComponent<Collider>().Raycast(ray, out __hit, _colliderDistance))
			{
				return true;
			}
		}
		return false;
	}

	private void RemoveRecognizers()
	{
		if (_tapRecognizer != null)
		{
			TouchKit.removeGestureRecognizer(_tapRecognizer);
			_tapRecognizer = null;
		}
		if (_panRecognizer != null)
		{
			TouchKit.removeGestureRecognizer(_panRecognizer);
			_panRecognizer = null;
		}
		if (_swipeRecognizer != null)
		{
			TouchKit.removeGestureRecognizer(_swipeRecognizer);
			_swipeRecognizer = null;
		}
	}

	private void PrepareUIWidgets()
	{
		RemoveRecognizers();
		// These locals are captured by all the handlers: the swipe handler stores its velocity and
		// time here for the pan-complete handler to read.
		float swipeStartTime = Time.time;
		float unitsPerPixel = TouchKit.instance.pixelsToUnityUnitsMultiplier.x;
		float swipeVelocity = 0f;
		_tapRecognizer = new TKTapRecognizer(1f, 30f);
		_tapRecognizer.gestureRecognizedEvent += delegate(TKTapRecognizer r)
		{
			swipeVelocity = 0f;
			Vector2 touchPoint = r.touchLocation();
			OnTap(new Vector3(touchPoint.x, touchPoint.y));
		};
		_swipeRecognizer = new TKSwipeRecognizer(TKSwipeDirection.Horizontal, 40f, 35f);
		_swipeRecognizer.gestureRecognizedEvent += delegate(TKSwipeRecognizer r)
		{
			swipeVelocity = 0f;
			if (!lockItemController)
			{
				if (r.state == TKGestureRecognizerState.Recognized)
				{
					swipeVelocity = r.swipeVelocity;
					swipeStartTime = Time.time;
					if (r.completedSwipeDirection == TKSwipeDirection.Left)
					{
						swipeVelocity = 0f - swipeVelocity;
					}
				}
			}
		};
		_panRecognizer = new TKPanRecognizer(0.5f);
		_panRecognizer.boundaryFrame = new TKRect(0f, 0f, Screen.width, Screen.height);
		_panRecognizer.gestureRecognizedEvent += delegate(TKPanRecognizer r)
		{
			if (!lockItemController)
			{
				if (!TouchInLockArea(r.touchLocation()))
				{
					_smoothIsMoving = false;
					Vector3 localPosition = base.transform.localPosition;
					// TouchKit's multiplier converts the pan delta to units, and clearing
					// _smoothIsMoving stops any snap still running.
					localPosition.x += unitsPerPixel * r.deltaTranslation.x;
					_v_cached = localPosition;
					base.transform.localPosition = _v_cached;
				}
			}
		};
		_panRecognizer.gestureCompleteEvent += delegate(TKPanRecognizer r)
		{
			if (lockItemController || _isMovingItem || _smoothIsMoving)
			{
				swipeVelocity = 0f;
			}
			else
			{
				int itemShift = 0;
				float swipeAge = Time.time - swipeStartTime;
				if (swipeAge <= timeSwipeReaction)
				{
					// The shift is the rounded number of slots the scaled velocity covers, e.g.
					// velocity 4000, scale 0.5 and 1040 per slot give round(1.92) = 2.
					itemShift = Mathf.RoundToInt(scaleSwipeVelocity * swipeVelocity / _itemWFull);
				}
				swipeVelocity = 0f;
				Vector3 localPosition = base.transform.localPosition;
				// itemIndex is the slot at or below the position, e.g. X 2600 with 1040 per slot
				// gives 2.5 and index 2.
				float itemPosition = Mathf.Abs(localPosition.x) / _itemWFull;
				int itemIndex = (int)itemPosition;
				float time = 0.5f;
				if (itemShift == 0)
				{
					// With no swipe, a long pan moves up a slot only when its delta is positive,
					// and a short pan only when its delta is negative.
					if (Mathf.Abs(r.deltaTranslation.x) >= thresholdPan)
					{
						itemShift = ((r.deltaTranslation.x >= 0f) ? 1 : 0);
					}
					else
					{
						itemShift = ((r.deltaTranslation.x < 0f) ? 1 : 0);
					}
				}
				else
				{
					// For negative shifts the base slot rounds up, so shift -1 from 2.5 lands on
					// slot 2. The duration is 0.4 + 0.1 per slot, clamped to 0.5–0.8 s, e.g. a
					// shift of 3 gives 0.7 s.
					itemIndex = ((itemShift < 0) ? Mathf.CeilToInt(itemPosition) : itemIndex);
					time = Mathf.Clamp(0.4f + 0.1f * itemShift, 0.5f, 0.8f);
				}
				localPosition.x = (itemIndex + itemShift) * _itemWFull;
				_v_cached = localPosition;
				_smoothIsMoving = true;
				StartCoroutine(AsyncMoveBetweenPoints(base.transform.localPosition, _v_cached, time));
			}
		};
		TouchKit.addGestureRecognizer(_tapRecognizer);
		TouchKit.addGestureRecognizer(_swipeRecognizer);
		TouchKit.addGestureRecognizer(_panRecognizer);
	}

	private void UpdateScrollBox(Vector3 newPosition)
	{
		base.transform.localPosition = newPosition;
	}

	/// <summary>
	/// Eases along start + move * t^powerMoving. If a step would overshoot end, it closes half the
	/// remaining gap on each of two frames and then sets end exactly. When a pan clears
	/// _smoothIsMoving, the snap stops where it is.
	/// </summary>
	private IEnumerator AsyncMoveBetweenPoints(Vector3 start, Vector3 end, float time)
	{
		if (!_smoothIsMoving)
		{
			yield break;
		}
		UpdateScrollBox(base.transform.localPosition);
		float t = 0f;
		float f = 1f / time;
		Vector3 move = end - start;
		bool left = end.x - start.x < 0f;
		if (left)
		{
			while (t < 1f)
			{
				if (!_smoothIsMoving)
				{
					yield break;
				}
				t += Time.smoothDeltaTime * f;
				Vector3 v = move * Mathf.Pow(t, powerMoving) + start;
				if (v.x < end.x)
				{
					Vector3 deltaJump = 0.5f * (end - base.transform.localPosition);
					for (int i = 0; i < 2; i++)
					{
						UpdateScrollBox(base.transform.localPosition + deltaJump);
						yield return null;
					}
					break;
				}
				UpdateScrollBox(v);
				yield return null;
			}
		}
		else
		{
			while (t < 1f)
			{
				if (!_smoothIsMoving)
				{
					yield break;
				}
				t += Time.smoothDeltaTime * f;
				Vector3 v = move * Mathf.Pow(t, powerMoving) + start;
				if (v.x > end.x)
				{
					Vector3 deltaJump = 0.5f * (end - base.transform.localPosition);
					for (int i = 0; i < 2; i++)
					{
						UpdateScrollBox(base.transform.localPosition + deltaJump);
						yield return null;
					}
					break;
				}
				UpdateScrollBox(v);
				yield return null;
			}
		}
		UpdateScrollBox(end);
		_smoothIsMoving = false;
	}

	/// <summary>
	/// Uses the same easing as AsyncMoveBetweenPoints but can't be interrupted, and it keeps
	/// _tapLock and _isMovingItem set until the strip reaches end.
	/// </summary>
	private IEnumerator AsyncMoveItem(Vector3 start, Vector3 end, float time)
	{
		UpdateScrollBox(base.transform.localPosition);
		_tapLock = true;
		_isMovingItem = true;
		float t = 0f;
		float f = 1f / time;
		Vector3 move = end - start;
		bool left = end.x - start.x < 0f;
		if (left)
		{
			while (t < 1f)
			{
				t += Time.smoothDeltaTime * f;
				Vector3 v = move * Mathf.Pow(t, powerMoving) + start;
				if (v.x < end.x)
				{
					Vector3 deltaJump = 0.5f * (end - base.transform.localPosition);
					for (int i = 0; i < 2; i++)
					{
						UpdateScrollBox(base.transform.localPosition + deltaJump);
						yield return null;
					}
					break;
				}
				UpdateScrollBox(v);
				yield return null;
			}
		}
		else
		{
			while (t < 1f)
			{
				t += Time.smoothDeltaTime * f;
				Vector3 v = move * Mathf.Pow(t, powerMoving) + start;
				if (v.x > end.x)
				{
					Vector3 deltaJump = 0.5f * (end - base.transform.localPosition);
					for (int i = 0; i < 2; i++)
					{
						UpdateScrollBox(base.transform.localPosition + deltaJump);
						yield return null;
					}
					break;
				}
				UpdateScrollBox(v);
				yield return null;
			}
		}
		UpdateScrollBox(end);
		_tapLock = false;
		_isMovingItem = false;
	}

	/// <summary>
	/// Moves through the midpoint in two halves. The first half follows 1 - sqrt(1 - t²), which
	/// starts slowly. The second follows sqrt(1 - (1 - t)²), which slows into end. Clearing
	/// _isMoveItems at the end lets MoveItems accept the next type 1 or 2 move.
	/// </summary>
	private IEnumerator AsyncMoveItemEx(Vector3 start, Vector3 end, float time1, float time2)
	{
		_tapLock = true;
		_isMovingItem = true;
		float t = 0f;
		Vector3 middle = 0.5f * (end + start);
		Vector3 move1 = middle - start;
		Vector3 move2 = end - middle;
		UpdateScrollBox(base.transform.localPosition);
		while (t < 1f)
		{
			t += Time.smoothDeltaTime * (1f / time1);
			UpdateScrollBox(move1 * (1f - Mathf.Sin(Mathf.Acos(Mathf.Min(t, 1f)))) + start);
			yield return null;
		}
		UpdateScrollBox(middle);
		t = 0f;
		while (t < 1f)
		{
			t += Time.smoothDeltaTime * (1f / time2);
			UpdateScrollBox(move2 * Mathf.Sin(Mathf.Acos(1f - t)) + middle);
			yield return null;
		}
		UpdateScrollBox(end);
		_tapLock = false;
		_isMovingItem = false;
		_isMoveItems = false;
	}

	/// <summary>
	/// Accelerates quadratically over the first 15% of the time, moves linearly through the middle
	/// 70%, then decelerates. E.g. 0 to 1040 in 1 s passes 78 at 0.15 s and 962 at 0.85 s.
	/// </summary>
	private IEnumerator AsyncMoveItemCaltavel(Vector3 from, Vector3 to, float t)
	{
		float time = 0f;
		float tRazgona = 0.15f * t;
		Vector3 vRazgona = from + (to - from) * 0.075f;
		while (time < tRazgona)
		{
			float f = Mathf.Pow(time / tRazgona, 2f);
			Vector3 pos = from + (vRazgona - from) * f;
			UpdateScrollBox(pos);
			time += Time.smoothDeltaTime;
			yield return null;
		}
		float tTormogeniya = 0.85f * t;
		Vector3 vTormogeniya = to - (to - from) * 0.075f;
		while (time < tTormogeniya)
		{
			float f2 = (time - tRazgona) / (tTormogeniya - tRazgona);
			Vector3 pos2 = vRazgona + (vTormogeniya - vRazgona) * f2;
			UpdateScrollBox(pos2);
			time += Time.smoothDeltaTime;
			yield return null;
		}
		while (time < t)
		{
			float f3 = Mathf.Pow(1f - (time - tTormogeniya) / tRazgona, 2f);
			Vector3 pos3 = to - (to - vTormogeniya) * f3;
			UpdateScrollBox(pos3);
			time += Time.smoothDeltaTime;
			yield return null;
		}
		UpdateScrollBox(to);
		_tapLock = false;
		_isMovingItem = false;
		_isMoveItems = false;
	}

	/// <summary>
	/// Input is locked while a move holds _tapLock, while AppState shows a UI or dummy view, or
	/// while any ButtonWidget touch is in progress.
	/// </summary>
	private bool lockItemController => _tapLock || _appState.IsShowUIView || _appState.IsShowDummyView || ButtonWidget.countTouchInProcess > 0;

	private void OnTap(Vector3 mousePos)
	{
		if (!_isMovingItem && !_smoothIsMoving && !lockItemController && !(tapObjects.tapCenter == null))
		{
			RaycastHit hitInfo;
			if (tapObjects.tapCenter.GetComponent<Collider>().Raycast(workCamera.ScreenPointToRay(mousePos), out hitInfo, _colliderDistance))
			{
				Vector3 localPosition = base.transform.localPosition;
				float offset = Mathf.Abs(localPosition.x);
				int itemIndex = (int)(offset / _itemWFull);
				float offsetInItem = offset - itemIndex * _itemWFull;
				// A centre tap counts only within 24 units past a slot, e.g. X 2090 with 1040 per
				// slot gives offset 10 and fires.
				if (offsetInItem <= 24f)
				{
					PlayMakerFSM.BroadcastEvent("UI_CHOOSE_ACTIVE_PERS");
				}
			}
			else
			{
				int countItem = 0;
				if (tapObjects.tapLeft.GetComponent<Collider>().Raycast(workCamera.ScreenPointToRay(mousePos), out hitInfo, _colliderDistance))
				{
					countItem = -1;
				}
				else if (tapObjects.tapRight.GetComponent<Collider>().Raycast(workCamera.ScreenPointToRay(mousePos), out hitInfo, _colliderDistance))
				{
					countItem = 1;
				}
				// A tap outside both side colliders leaves countItem at 0, which MoveItems
				// ignores.
				MoveItems(countItem, 0.75f, 0);
			}
		}
	}

	/// <summary>
	/// Shifts the strip by countItem slots and broadcasts MoveItems plus the count, e.g.
	/// "MoveItems-1". Type 0 starts a new move on every call. Types 1 and 2 are skipped while
	/// _isMoveItems is set, though the event is still sent and the locks are still raised.
	/// </summary>
	public void MoveItems(int countItem, float timeInSecond = 0.8f, int moveType = 0)
	{
		if (countItem != 0)
		{
			PlayMakerFSM.BroadcastEvent("MoveItems" + countItem);
			Vector3 localPosition = base.transform.localPosition;
			_tapLock = true;
			_isMovingItem = true;
			localPosition.x += _itemWFull * countItem;
			if (moveType == 0)
			{
				StartCoroutine(AsyncMoveItem(base.transform.localPosition, localPosition, timeInSecond));
			}
			else if (moveType == 1)
			{
				if (!_isMoveItems)
				{
					float halfTime = 0.5f * timeInSecond;
					_isMoveItems = true;
					StartCoroutine(AsyncMoveItemEx(base.transform.localPosition, localPosition, halfTime, timeInSecond - halfTime));
				}
			}
			else if (moveType == 2 && !_isMoveItems)
			{
				_isMoveItems = true;
				StartCoroutine(AsyncMoveItemCaltavel(base.transform.localPosition, localPosition, timeInSecond));
			}
		}
	}

	private void Start()
	{
		_appState = GlobalSingletonBehaviour<AppState>.Instance;
		if (workCamera == null)
		{
			workCamera = Camera.main;
		}
		// Raycasts reach 1000 units beyond the camera's far clip plane.
		_colliderDistance += workCamera.farClipPlane;
		if (tkIgnoreBounds == null || tkIgnoreBounds.Length < 1)
		{
			tkIgnoreBounds = GameObject.FindGameObjectsWithTag("TKIgnoreBound");
		}
		if (tkIgnoreBounds == null)
		{
			tkIgnoreBounds = new GameObject[0];
		}
		MageAppAspectRatio aspect = GlobalSingletonBehaviour<AppState>.Instance.Aspect;
		if (!ItemDistanceByAspect.ContainsKey(aspect))
		{
			aspect = MageAppAspectRatio.AspectOthers;
		}
		_itemDistance = ItemDistanceByAspect[aspect];
		// E.g. itemWidth 800 with the default gap of 240 gives 1040 units per slot.
		_itemWFull = itemWidth + _itemDistance;
		// The start offset is 90 whole slots (93600 units at 1040), so the LateUpdate jump keeps
		// the strip aligned to slots.
		_zeroPosition = new Vector3(90f * _itemWFull, 0f, 0f);
		base.transform.localPosition = _zeroPosition;
		PrepareUIWidgets();
	}

	private void LateUpdate()
	{
		// Below X 100 the strip jumps forward by 90 slots, which keeps X away from zero while the
		// snap and tap maths stay slot-aligned.
		if (base.transform.localPosition.x < 100f)
		{
			base.transform.localPosition += _zeroPosition;
		}
	}

	private void OnDestroy()
	{
		// Removing the recognizers stops TouchKit from calling handlers on the destroyed object.
		RemoveRecognizers();
	}
}
