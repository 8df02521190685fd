// Stand-in for the TouchKit gesture library: tap, swipe and pan recognizers, fed each frame by the mouse as one touch.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum TKGestureRecognizerState { Possible, Began, RecognizedAndStillRecognizing, Recognized, FailedOrEnded }

[Flags]
public enum TKSwipeDirection { Left = 1, Right = 2, Up = 4, Down = 8, Horizontal = Left | Right, Vertical = Up | Down, All = Horizontal | Vertical }

public struct TKRect
{
    public float x, y, width, height;
    public TKRect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public bool contains(Vector2 p) => p.x >= x && p.x <= x + width && p.y >= y && p.y <= y + height;
}

public abstract class TKAbstractGestureRecognizer
{
    public TKGestureRecognizerState state = TKGestureRecognizerState.Possible;
    protected Vector2 position, startPosition;
    protected float startTime;
    protected bool tracking;
    public Vector2 touchLocation() => position;

    internal virtual void Began(Vector2 p) { position = startPosition = p; startTime = Time.time; tracking = true; }
    internal virtual void Moved(Vector2 p) => position = p;
    internal virtual void Ended(Vector2 p) { position = p; tracking = false; state = TKGestureRecognizerState.Possible; }
}

/// <summary>A short press that hardly moves.</summary>
public class TKTapRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKTapRecognizer> gestureRecognizedEvent;
    readonly float maxDuration, maxMovement;
    public TKTapRecognizer(float maxDurationForTapConsideration, float maxDeltaMovementForTapConsideration) { maxDuration = maxDurationForTapConsideration; maxMovement = maxDeltaMovementForTapConsideration; }

    internal override void Ended(Vector2 p)
    {
        bool tap = tracking && Time.time - startTime <= maxDuration && (p - startPosition).magnitude <= maxMovement;
        base.Ended(p);
        if (!tap) return;
        state = TKGestureRecognizerState.Recognized;
        gestureRecognizedEvent?.Invoke(this);
        state = TKGestureRecognizerState.Possible;
    }
}

/// <summary>Recognised on release when the distance (pixels) and speed (pixels a second) in its direction are large enough.</summary>
public class TKSwipeRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKSwipeRecognizer> gestureRecognizedEvent;
    public float swipeVelocity;
    public TKSwipeDirection completedSwipeDirection;
    readonly TKSwipeDirection direction;
    readonly float minDistance, minVelocity;
    public TKSwipeRecognizer(TKSwipeDirection direction, float minimumDistance, float minimumVelocity) { this.direction = direction; minDistance = minimumDistance; minVelocity = minimumVelocity; }

    internal override void Ended(Vector2 p)
    {
        bool was = tracking;
        Vector2 d = p - startPosition;
        float duration = Mathf.Max(Time.time - startTime, Time.deltaTime);
        base.Ended(p);
        bool horizontal = Mathf.Abs(d.x) >= Mathf.Abs(d.y);
        var dir = horizontal ? (d.x < 0 ? TKSwipeDirection.Left : TKSwipeDirection.Right) : (d.y < 0 ? TKSwipeDirection.Down : TKSwipeDirection.Up);
        float distance = horizontal ? Mathf.Abs(d.x) : Mathf.Abs(d.y);
        if (!was || (direction & dir) == 0 || distance < minDistance || distance / duration < minVelocity) return;
        completedSwipeDirection = dir;
        swipeVelocity = distance / duration;
        state = TKGestureRecognizerState.Recognized;
        gestureRecognizedEvent?.Invoke(this);
        state = TKGestureRecognizerState.Possible;
    }
}

/// <summary>Reports each move once the touch has moved far enough inside its frame; completes on release, keeping the last move.</summary>
public class TKPanRecognizer : TKAbstractGestureRecognizer
{
    public event Action<TKPanRecognizer> gestureRecognizedEvent;
    public event Action<TKPanRecognizer> gestureCompleteEvent;
    public TKRect? boundaryFrame;
    public Vector2 deltaTranslation;
    readonly float minDistance;
    bool panning;
    public TKPanRecognizer(float minPanDistance) { minDistance = minPanDistance; }

    internal override void Began(Vector2 p)
    {
        if (boundaryFrame.HasValue && !boundaryFrame.Value.contains(p)) return;
        base.Began(p);
        deltaTranslation = Vector2.zero;
    }

    internal override void Moved(Vector2 p)
    {
        if (!tracking || p == position) return;
        deltaTranslation = p - position;
        base.Moved(p);
        if (!panning && (p - startPosition).magnitude >= minDistance) { panning = true; state = TKGestureRecognizerState.RecognizedAndStillRecognizing; }
        if (panning) gestureRecognizedEvent?.Invoke(this);
    }

    internal override void Ended(Vector2 p)
    {
        if (!tracking) return;
        if (p != position) deltaTranslation = p - position;
        bool was = panning;
        panning = false;
        base.Ended(p);
        if (was) gestureCompleteEvent?.Invoke(this);
    }
}

public class TouchKit : MonoBehaviour
{
    static TouchKit _instance;
    readonly List<TKAbstractGestureRecognizer> recognizers = new List<TKAbstractGestureRecognizer>();

    public static TouchKit instance
    {
        get
        {
            if (_instance == null) { _instance = new GameObject("TouchKit").AddComponent<TouchKit>(); DontDestroyOnLoad(_instance.gameObject); }
            return _instance;
        }
    }

    /// <summary>World units of the main camera per screen pixel.</summary>
    public Vector2 pixelsToUnityUnitsMultiplier
    {
        get { float u = 2 * Camera.main.orthographicSize / Screen.height; return new Vector2(u, u); }
    }

    public static void addGestureRecognizer(TKAbstractGestureRecognizer recognizer) => instance.recognizers.Add(recognizer);
    public static void removeGestureRecognizer(TKAbstractGestureRecognizer recognizer) { if (_instance != null) _instance.recognizers.Remove(recognizer); }

    void Update()
    {
        Vector2 p = Input.mousePosition;
        foreach (var r in recognizers.ToArray())
        {
            // Only the left mouse button is read, as a single touch given to every recognizer,
            // whereas TouchKit itself reads the device's touches.
            if (Input.GetMouseButtonDown(0)) r.Began(p);
            else if (Input.GetMouseButton(0)) r.Moved(p);
            else if (Input.GetMouseButtonUp(0)) r.Ended(p);
        }
    }
}
