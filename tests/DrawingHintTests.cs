/// <summary>
/// Checks how the hint hand traces a contour drawable's paint paths: when it appears, the order in
/// which it visits corners, how presses and a disabled hint hide it, and how it drives the emulated
/// mouse. The constructor maps the two paths, horizontal lines at normalized y 0 and 1, onto the
/// zone rect from (-2,-2) to (2,2), so their ends are the four zone corners, and sets a 1 s initial
/// wait, a 2 s usual wait and no fade. Corners steps time and records the first frame at which the
/// visible hand comes near each corner.
/// </summary>
public class DrawingHintTests : EngineTest
{
    ContourDrawable drawable;
    DrawableHintAnimator hint;
    Renderer hand;

    static PaintPath Line(float y) => new PaintPath { Points = Enumerable.Range(0, 9).Select(i => new Vector2(i / 8f, y)).ToList() };

    public DrawingHintTests()
    {
        MakeCamera(5, 800, 500);
        drawable = new GameObject("Drawable").AddComponent<ContourDrawable>();
        drawable.DrawingZoneFullRect = new Rect(-2, -2, 4, 4);
        drawable.deriv_info.Metadata.PaintPaths.AddRange(new[] { Line(0), Line(1) });
        var go = new GameObject("Hand");
        hand = Child(go, "Sprite").AddComponent<MeshRenderer>();
        hint = go.AddComponent<DrawableHintAnimator>();
        hint.wait_initial = 1; hint.wait_usual = 2; hint.speed = 1; hint.UseFade = false;
    }

    // The frames (0.1 s each) at which the hand first comes near each corner of the two lines.
    int[] Corners(int frames)
    {
        // Corners 0 and 1 are the ends of the line at y 0; corners 2 and 3 are the ends of the
        // line at y 1, listed right to left.
        var corners = new[] { new Vector3(-2, -2), new Vector3(2, -2), new Vector3(2, 2), new Vector3(-2, 2) };
        var first = new int[4];
        for (int f = 1; f <= frames; f++)
        {
            UnityHost.Step(0.1f);
            for (int c = 0; c < 4; c++)
                if (first[c] == 0 && hand.enabled && Vector3.Distance(hint.transform.position, corners[c]) < 0.3f) first[c] = f;
        }
        return first;
    }

    [Fact]
    public void TheHandTracesTheNearestPathsAfterTheFirstWaitThenHides()
    {
        var events = new List<string>();
        var fsm = new GameObject("Listener").AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Idle").AddTransition("IterationStart", "Drawing");
        fsm.Fsm.AddState("Drawing").AddTransition("IterationEnd", "Idle");
        hint.UsePlaymakerEvent = true;
        hint.SetDrawable(drawable);
        // At 0.9 s the 1 s initial wait is still running, so the hand is hidden.
        UnityHost.Steps(9, 0.1f);
        Assert.False(hand.enabled);
        var first = Corners(28);
        // After the first line ends at corner 1, the nearest start is corner 2, so the second line
        // is traced backwards to corner 3.
        Assert.True(0 < first[0] && first[0] < first[1] && first[1] < first[2] && first[2] < first[3], string.Join(",", first));
        Assert.Equal("Idle", fsm.ActiveStateName);
        // The hand hides after the pass, with IterationEnd returning the listener to Idle, and
        // shows again after the usual wait, sending IterationStart.
        UnityHost.Steps(20, 0.1f);
        Assert.False(hand.enabled);
        UnityHost.Steps(3, 0.1f);
        Assert.True(hand.enabled);
        Assert.Equal("Drawing", fsm.ActiveStateName);
    }

    [Fact]
    public void OrderedPathsRunInTheirOrderAndBackwards()
    {
        drawable.PaintPath_HasOrder = true;
        // Index 2 is the second path run forward, from corner 3 to corner 2; -1 is the first path
        // run backwards, from corner 1 to corner 0.
        drawable.PaintPathOrder = new[] { 2, -1 };
        hint.SetDrawable(drawable);
        var first = Corners(60);
        Assert.True(first[3] < first[2] && first[2] < first[1] && first[1] < first[0], string.Join(",", first));
    }

    [Fact]
    public void APressHidesTheHandUntilTheUsualWaitHasPassed()
    {
        hint.SetDrawable(drawable);
        // By 1.3 s the hand is showing.
        UnityHost.Steps(13, 0.1f);
        Assert.True(hand.enabled);
        UnityHost.SetMouse(Vector2.zero, true);
        UnityHost.Step(0.1f);
        // A full press and release hides the hand; it is still hidden 1.8 s later and back by 2.1
        // s, the usual wait counted from the release.
        UnityHost.SetMouse(Vector2.zero, false);
        UnityHost.Step(0.1f);
        Assert.False(hand.enabled);
        UnityHost.Steps(18, 0.1f);
        Assert.False(hand.enabled);
        UnityHost.Steps(3, 0.1f);
        Assert.True(hand.enabled);
    }

    [Fact]
    public void DrivingTheMouseTakesOverFromTheRealOneUntilTheHintStops()
    {
        var zone = new Material(Shader.Find("Zone"));
        zone.SetColor("_ColorG", Color.white);
        new GameObject("Settings").AddComponent<ContourAnalyzisSettings>().DrawingZoneMaterial = zone;
        hint.DriveMouse = true;
        // HideZone sets the zone material's _ColorG alpha to 0 at once, and the real mouse still
        // reads (7,7) until the hand starts drawing.
        hint.HideZone = true;
        UnityHost.SetMouse(new Vector2(7, 7), false);
        var heard = new List<string>();
        foreach (var e in new[] { "SetDrawable", "IterationEnd" }) Messenger.AddListener<GameObject>("DrawableHintAnimator_" + e, go => heard.Add(e));
        hint.SetDrawable(drawable);
        Assert.Equal(0, Object.FindObjectOfType<ContourAnalyzisSettings>().DrawingZoneMaterial.GetColor("_ColorG").a);
        Assert.Equal(new Vector3(7, 7, 0), InputMT.mousePosition);
        // By now the emulated button is held and the emulated mouse x follows the hand's screen x.
        UnityHost.Steps(18, 0.1f);
        Assert.True(InputMT.GetMouseButton(0));
        Near(Camera.main.WorldToScreenPoint(hint.transform.position).x, InputMT.mousePosition.x);
        UnityHost.Steps(40, 0.1f);
        // SetDrawable is announced once, then each finished pass sends IterationEnd.
        Assert.Equal(new[] { "SetDrawable", "IterationEnd", "IterationEnd" }, heard);
        // Clearing the drawable stops the hint, after which the real mouse press and position show
        // through again.
        hint.SetDrawable(null);
        UnityHost.Steps(2, 0.1f);
        UnityHost.SetMouse(new Vector2(7, 7), true);
        UnityHost.Step(0.1f);
        Assert.True(InputMT.GetMouseButton(0));
        Assert.Equal(new Vector3(7, 7, 0), InputMT.mousePosition);
    }

    [Fact]
    public void ADrawableWithoutHintShowsNothing()
    {
        // With ShowHintAnimation off, the hand stays hidden for the whole 5 s.
        drawable.ShowHintAnimation = false;
        hint.SetDrawable(drawable);
        UnityHost.Steps(50, 0.1f);
        Assert.False(hand.enabled);
    }

    [Fact]
    public void FollowMouseKlyaksaDragsWithTheEmulatedMouseAndStaggersDepthOnRelease()
    {
        var cam = Camera.main.gameObject;
        var blot = new GameObject("Blot");
        blot.transform.position = new Vector3(1, 1, 0);
        var vedro = new GameObject("Vedro");
        vedro.transform.position = new Vector3(3, 2, 0);
        var mouse = MouseEmulator.Instance;
        // UserInput is cleared before each step so that the emulated pointer, not the real one,
        // feeds the frame.
        void Step() { mouse.UserInput = false; UnityHost.Step(); }
        mouse.SetPos(Vector3.zero);
        mouse.SetButton(0, true);
        var fsm = Fsm(blot, new FollowMouse_Klyaksa { cameraObj = cam, Vedro = vedro, CheckedDistanceToVedro = 0.5f, needToReturnByZ = true, ArrivedEvent = new FsmEvent("Arrived"), CustomMouseUpEvent = new FsmEvent("Up") }, "Arrived", "Up");
        Step();
        // The grab leaves x and y at (1,1) and pushes the blot to z 3990.
        Near(new Vector3(1, 1, 3990), blot.transform.position);
        mouse.SetPos(new Vector3(2, 1, 0));
        // Moving the pointer to (2,1) brings the blot within 0.5 of the bucket, so Arrived fires
        // and z drops into the -3900 to -2000 band.
        Step();
        Assert.Equal("Arrived", fsm.ActiveStateName);
        Assert.InRange(blot.transform.position.z, -3900, -2000);
        var again = Fsm(new GameObject("Blot2"), new FollowMouse_Klyaksa { cameraObj = cam, CustomMouseUpEvent = new FsmEvent("Up") }, "Up");
        var noCamera = Fsm(new GameObject("Blot3"), new FollowMouse_Klyaksa { CustomMouseUpEvent = new FsmEvent("Up") }, "Up");
        // Both the fresh blot and the camera-less one report Up after the emulated button is
        // released and two steps pass.
        mouse.SetButton(0, false);
        Step(); Step();
        Assert.Equal("Up", again.ActiveStateName);
        Assert.Equal("Up", noCamera.ActiveStateName);
    }
}
