// Stand-in for the 2D shadow renderer: shadow casters and the planes that hold them.
using System.Collections.Generic;
using UnityEngine;

public class Shadow2DCaster : MonoBehaviour
{
    public Shadow2DPlane ShadowPlane;
    public float DistanceToPlane;
}

public class Shadow2DPlane : MonoBehaviour
{
    public readonly List<Shadow2DCaster> Casters = new List<Shadow2DCaster>();
    public void AddCaster(Shadow2DCaster caster) { if (!Casters.Contains(caster)) Casters.Add(caster); }
    public void RemoveCaster(Shadow2DCaster caster) => Casters.Remove(caster);
}
