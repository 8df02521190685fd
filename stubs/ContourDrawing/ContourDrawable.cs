// Stand-in for the contour drawing engine: a drawable's paint paths and drawing zone, and the analysis settings.
using System.Collections.Generic;
using UnityEngine;

/// <summary>A path to paint: points from 0 to 1 across the drawing zone.</summary>
public class PaintPath
{
    public bool looped;
    public List<Vector2> Points = new List<Vector2>();
}

public class ContourMetadata
{
    public List<PaintPath> PaintPaths = new List<PaintPath>();
}

public class ContourDerivInfo
{
    public ContourMetadata Metadata = new ContourMetadata();
}

public class ContourDrawable : MonoBehaviour
{
    public bool ShowHintAnimation = true;
    public ContourDerivInfo deriv_info = new ContourDerivInfo();
    /// <summary>The drawing zone in the drawable's local space.</summary>
    public Rect DrawingZoneFullRect;
    public bool PaintPath_HasOrder;
    /// <summary>1-based path numbers in painting order; negative runs a path backwards.</summary>
    public int[] PaintPathOrder = new int[0];
    public bool DrawingEnabled = true;
    /// <summary>The Time.time of the last press of the mouse (as InputMT reads it); -1 before any.</summary>
    public float TimeSinceMousePress = -1;
    bool held;

    public IEnumerable<int> PaintPath_Indices() => PaintPathOrder;

    void Update()
    {
        bool now = InputMT.GetMouseButton(0);
        if (now && !held) TimeSinceMousePress = Time.time;
        held = now;
    }
}

public class ContourAnalyzisSettings : MonoBehaviour
{
    public Material DrawingZoneMaterial;
}
