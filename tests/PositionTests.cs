/// <summary>
/// Creates many copies of random-position actions, each on its own object, runs them once and
/// checks each stored result against the shape it must lie on. A few deterministic name and vector
/// builders are checked the same way.
/// </summary>
public class PositionTests : EngineTest
{
    /// <summary>
    /// Each action gets a separate object and machine, and a single step runs them all before the
    /// list is returned.
    /// </summary>
    static List<T> Many<T>(int count, System.Func<T> make) where T : FsmStateAction
    {
        var list = Enumerable.Range(0, count).Select(_ => make()).ToList();
        foreach (var a in list) Fsm(new GameObject("P"), a);
        UnityHost.Step();
        return list;
    }

    [Fact]
    public void FireworkStartLiesOnTheUPath()
    {
        foreach (var a in Many(60, () => new StartPosForFirework { x = 4, y = 2, l = 1, z = 7 }))
        {
            var p = a.StoreVector.Value;
            // With x 4 and l 1, the sides lie at |x| = 3 for y between −1 and −3, and the bottom
            // lies at y = −4 for |x| ≤ 2. The corners are arcs of radius 1 around (±2, −3).
            bool side = Mathf.Abs(Mathf.Abs(p.x) - 3) < 1e-4f && p.y <= -1 && p.y >= -3;
            bool bottom = Mathf.Abs(p.y + 4) < 1e-4f && Mathf.Abs(p.x) <= 2;
            bool corner = Mathf.Abs(Vector3.Distance(new Vector3(Mathf.Abs(p.x), p.y, 0), new Vector3(2, -3, 0)) - 1) < 1e-4f;
            Assert.True(side || bottom || corner, p.ToString());
            // z passes through unchanged.
            Assert.Equal(7, p.z);
        }
    }

    [Fact]
    public void PryatkiStartMarksTheEdgeItChose()
    {
        var cam = MakeCamera();
        cam.transform.position = new Vector3(0, 10, -10);
        var all = Many(40, () => new StartPosForPryatki { x = 6, y = 2, lx = 1, ly = 1, z = 3 });
        foreach (var a in all)
        {
            var p = a.StoreVector.Value;
            // With the camera at y 10, bottom picks sit at y 8 within ±2.4 in x, and side picks
            // sit at |x| = 4.
            if (a.Bottom.Value) { Near(8, p.y); Assert.InRange(p.x, -2.4f, 2.4f); }
            else Near(4, Mathf.Abs(p.x));
            // On either edge, Right must match the sign of x.
            Assert.Equal(p.x > 0, a.Right.Value);
        }
        Assert.Contains(all, a => a.Bottom.Value);
        // Forty random picks are expected to hit both kinds of edge.
        Assert.Contains(all, a => !a.Bottom.Value);
    }

    [Fact]
    public void RandomInsideSphereStaysFlatForZeroDepth()
    {
        var flat = Many(20, () => new RandomInsideSphere { scale = new Vector3(4, 2, 0) });
        var deep = Many(20, () => new RandomInsideSphere { scale = new Vector3(4, 2, 1) });
        foreach (var a in flat.Concat(deep))
        {
            var p = a.storeResult.Value;
            var s = a.scale.Value;
            // Points must lie inside x²/16 + y²/4 ≤ 1 from scale (4,2). The z² term counts only
            // for non-zero depth, and a small tolerance allows for rounding.
            Assert.True(p.x * p.x / 16 + p.y * p.y / 4 + (s.z == 0 ? 0 : p.z * p.z) <= 1.0001f);
        }
        Assert.All(flat, a => Assert.Equal(0, a.storeResult.Value.z));
        Assert.Contains(deep, a => a.storeResult.Value.z != 0);
    }

    [Fact]
    public void SetVector2BuildsTheVector()
    {
        var a = Many(1, () => new SetVector2 { x = 3, y = 4 })[0];
        Assert.Equal(new Vector2(3, 4), a.Vector.Value);
    }

    [Fact]
    public void PryatkiSetAnimPicksBySide()
    {
        // The order is bottom right, bottom left, side right, side left, and the two flags choose
        // among them.
        FsmString[] anims = { "bottomRight", "bottomLeft", "sideRight", "sideLeft" };
        var side = Many(1, () => new Pryatki_SetAnim { anims = anims, boolRight = true })[0];
        Assert.Equal("sideRight", side.storeAnimName.Value);
        foreach (var a in Many(10, () => new Pryatki_SetAnim { anims = anims, boolBottom = true }))
            Assert.Equal(a.boolRight.Value ? "bottomRight" : "bottomLeft", a.storeAnimName.Value);
    }

    [Fact]
    public void JungAnimNameKeepsTheBaseAndPrefixesTheSound()
    {
        var seven = Many(1, () => new GetJungAnimName { NeededInt = 7 })[0];
        var two = Many(1, () => new GetJungAnimName { NeededInt = 2 })[0];
        var four = Many(1, () => new GetJungAnimName { NeededInt = 4 })[0];
        Assert.Equal("PERS_JUGGLING_1", seven.animName.Value);
        Assert.Equal("LowPERS_JUGGLING_10", seven.soundName.Value);
        Assert.Equal("HighPERS_JUGGLING_1", two.soundName.Value);
        // 7 gives animation PERS_JUGGLING_1 but sound LowPERS_JUGGLING_10. 2 and 4 give High and
        // Medium prefixes over base 1.
        Assert.Equal("MediumPERS_JUGGLING_1", four.soundName.Value);
    }

    [Fact]
    public void GetAnimClipNameCopiesTheName()
    {
        Assert.Equal("Jump", Many(1, () => new GetAnimClipName { animName = "Jump" })[0].Store.Value);
    }
}
