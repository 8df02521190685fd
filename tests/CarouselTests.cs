/// <summary>
/// Drives the monster carousel through simulated taps, pans, swipes and direct MoveItems calls and
/// checks its local x and the state the Monsters FSM is sent to. The constructor makes a camera
/// where one world unit is one pixel, places three tap colliders at x -400, 0 and 400, and gives
/// the FSM an Idle state with one state per carousel event, each returning on Back. The assertions
/// show one item step as 1040 units.
/// </summary>
public class CarouselTests : EngineTest
{
    Camera cam;
    MonstersScrollController carousel;
    PlayMakerFSM fsm;

    public CarouselTests()
    {
        // Orthographic size 384 on a 768-pixel-high screen maps one world unit to one pixel.
        cam = MakeCamera(384, 1024, 768);
        carousel = new GameObject("Bobr").AddComponent<MonstersScrollController>();
        GameObject Tap(string name, float x) { var t = new GameObject(name); t.AddComponent<BoxCollider>(); t.transform.position = new Vector3(x, 0, 0); t.transform.localScale = new Vector3(200, 200, 10); return t; }
        carousel.tapObjects = new MonstersScrollController.TapData { tapLeft = Tap("Left", -400), tapCenter = Tap("Center", 0), tapRight = Tap("Right", 400) };
        fsm = new GameObject("Monsters").AddComponent<PlayMakerFSM>();
        var idle = fsm.Fsm.AddState("Idle");
        foreach (var e in new[] { "MoveItems1", "MoveItems-1", "UI_CHOOSE_ACTIVE_PERS" }) { idle.AddTransition(e, e); fsm.Fsm.AddState(e).AddTransition("Back", "Idle"); }
        UnityHost.Step();
    }

    float X => carousel.transform.localPosition.x;

    void Tap(float worldX)
    {
        var p = cam.WorldToScreenPoint(new Vector3(worldX, 0, 0));
        UnityHost.SetMouse(p, true); UnityHost.Step();
        UnityHost.SetMouse(p, false); UnityHost.Step();
    }

    void Drag(params float[] xs)
    {
        // The press is first reported at the start point, so movement counts from xs[0]; each
        // later entry is one frame of dragging.
        UnityHost.SetMouse(new Vector2(xs[0], 600), true);
        foreach (var x in xs) { UnityHost.SetMouse(new Vector2(x, 600), true); UnityHost.Step(); }
    }

    /// <summary>
    /// Sixty steps give the released carousel time to settle.
    /// </summary>
    void Release(float x) { UnityHost.SetMouse(new Vector2(x, 600), false); UnityHost.Steps(60); }

    [Fact]
    public void TapsMoveOneItemAndTheCentreChoosesTheRestingItem()
    {
        Assert.Equal(93600, X);
        // The right tap sends MoveItems1 at once and the carousel eases one step, 93600 to 94640;
        // the left tap undoes it and the centre tap chooses.
        Tap(400);
        Assert.Equal("MoveItems1", fsm.ActiveStateName);
        UnityHost.Steps(60);
        Assert.Equal(94640, X);
        fsm.SendEvent("Back");
        Tap(-400);
        UnityHost.Steps(60);
        Assert.Equal(93600, X);
        fsm.SendEvent("Back");
        Tap(0);
        Assert.Equal("UI_CHOOSE_ACTIVE_PERS", fsm.ActiveStateName);
    }

    [Fact]
    public void APanDragsAndTheReleaseSettlesByItsLastMove()
    {
        // Pixel moves shift x one for one, so 800 to 780 gives -20; a last move of 2 settles back
        // to 93600, one of 30 settles one item on to 92560, and a zero last move keeps the nearest
        // item.
        Drag(800, 790, 780);
        Assert.Equal(93580, X);
        Release(778);
        Assert.Equal(93600, X);
        Drag(800, 790, 780);
        Release(750);
        Assert.Equal(92560, X);
        Drag(800, 790, 780, 780);
        Release(780);
        Assert.Equal(92560, X);
    }

    [Fact]
    public void ASwipeThrowsTheCarouselSeveralItemsAndTheSameSwipeBackUndoesIt()
    {
        // Moves of 150 pixels a frame throw the carousel four items, 93600 to 89440; the mirrored
        // swipe brings it back.
        Drag(800, 650);
        Release(500);
        Assert.Equal(89440, X);
        Drag(500, 650);
        Release(800);
        Assert.Equal(93600, X);
    }

    [Fact]
    public void TheCarouselIsLockedWhileAViewShowsOrAButtonIsPressed()
    {
        // A shown view or a button press in progress makes each tap be ignored, so neither x nor
        // the FSM state changes.
        AppState.instance.IsShowUIView = true;
        Tap(400);
        AppState.instance.IsShowUIView = false;
        ButtonWidget.countTouchInProcess = 1;
        Tap(400);
        ButtonWidget.countTouchInProcess = 0;
        UnityHost.Steps(60);
        Assert.Equal(93600, X);
        Assert.Equal("Idle", fsm.ActiveStateName);
    }

    [Fact]
    public void MoveItemsByEachMoveTypeAndWrapNearTheStart()
    {
        carousel.MoveItems(1, 0.8f, 1);
        UnityHost.Steps(60);
        Assert.Equal(94640, X);
        var scroll = new GameObject("Scroll");
        scroll.transform.position = new Vector3(0, 100, 0);
        carousel.transform.parent = scroll.transform;
        carousel.transform.localPosition = new Vector3(94640, 0, 0);
        // A step of -2 items under a parent raised to y 100 keeps local y at 0.
        carousel.MoveItems(-2, 0.8f, 2);
        Assert.Equal(0, carousel.transform.localPosition.y);
        UnityHost.Steps(60);
        Assert.Equal(92560, X);
        // A local x of 50 is wrapped to 93650 on the next step.
        carousel.transform.localPosition = new Vector3(50, 0, 0);
        UnityHost.Step();
        Assert.Equal(93650, X);
    }

    [Fact]
    public void ADestroyedCarouselNoLongerHearsTaps()
    {
        Object.Destroy(carousel.gameObject);
        UnityHost.Step();
        Tap(400);
        Assert.Equal("Idle", fsm.ActiveStateName);
    }
}
