/// <summary>
/// Runs single PlayMaker actions, each on its own object for one engine step, and checks what they
/// change: names, parents, transforms, materials, animation times, stored FSM variables or the
/// state the FSM ends in. The two Run helpers build a Start-state FSM around the action with the
/// shared Fsm helper, advance one frame and hand the action back so its output fields can be read.
/// Several tests trace concrete numbers through an action, such as the aspect bands, where a 1.4
/// screen ratio lands halfway between pad and p4.
/// </summary>
public class CaltavelActionsTests : EngineTest
{
    /// <summary>
    /// The FSM is built before stepping, so the action's enter logic runs inside that one step;
    /// actions that work on their owner need that owner passed in here.
    /// </summary>
    static T Run<T>(GameObject owner, T action) where T : FsmStateAction { Fsm(owner, action); UnityHost.Step(); return action; }
    /// <summary>
    /// The fresh owner sits at the world origin, which the distance checks below rely on.
    /// </summary>
    static T Run<T>(T action) where T : FsmStateAction => Run(new GameObject("Owner"), action);

    [Fact]
    public void AddBoolToRightObjMarksAndSortsByNumber()
    {
        GameObject right = new GameObject("Right"), wrong = new GameObject("Wrong"), ten = new GameObject("10x"), three = new GameObject("3y");
        // The owner named 10x matches CorrectNum 10, so it gets the R prefix and moves under the
        // correct parent; 3y does not match, so it gets N and goes under the wrong one.
        Run(ten, new AddBoolToRightObj { CorrectNum = 10, CorrectGObjParent = right, InCorrectGObjParent = wrong });
        Run(three, new AddBoolToRightObj { CorrectNum = 10, CorrectGObjParent = right, InCorrectGObjParent = wrong });
        Assert.Equal(("R10x", "N3y"), (ten.name, three.name));
        Assert.Same(right.transform, ten.transform.parent);
        Assert.Same(wrong.transform, three.transform.parent);
    }

    [Fact]
    public void CheckFourLiteAndAddSpotFinishOrSendByTheirRule()
    {
        // The lite version with NeedNum 4 sends trueEv, so its FSM lands in Lite; with isItFullVer
        // set, the same settings only finish, and so does AddSpot.
        var lite = Fsm(new GameObject("A"), new CheckFourLiteVerGame { NeedNum = 4, trueEv = new FsmEvent("Lite") }, "Lite");
        var full = Fsm(new GameObject("B"), new CheckFourLiteVerGame { NeedNum = 4, isItFullVer = true, trueEv = new FsmEvent("Lite") }, "Lite");
        var spot = Fsm(new GameObject("C"), new AddSpot());
        UnityHost.Step();
        Assert.Equal(("Lite", "FINISHED", "FINISHED"), (lite.ActiveStateName, full.ActiveStateName, spot.ActiveStateName));
    }

    [Fact]
    public void ScrollControllerTapDataAndIgnoreBoundsAreReplaced()
    {
        MakeCamera();
        var bobr = new GameObject("Bobr");
        var scroll = bobr.AddComponent<MonstersScrollController>();
        scroll.tkIgnoreBounds = new GameObject[3];
        scroll.tapObjects.tapLeft = new GameObject("OldLeft");
        GameObject screen = new GameObject("Screen"), right = new GameObject("Right");
        // AddTkIgnoreBounce writes the screen into the last of the three ignore slots, and
        // ChangeTapDataScrollController replaces only tapRight, keeping the old tapLeft object.
        Run(new AddTkIgnoreBounce { bobr = bobr, screen = screen });
        Run(new ChangeTapDataScrollController { bobr = bobr, right = right });
        Assert.Same(screen, scroll.tkIgnoreBounds[2]);
        Assert.Same(right, scroll.tapObjects.tapRight);
        Assert.Equal("OldLeft", scroll.tapObjects.tapLeft.name);
    }

    [Fact]
    public void NearestChildIgnoresDisabledAxes()
    {
        var parent = new GameObject("P");
        // With Z disabled, deep at (1,0,100) counts as distance 1 from the origin and beats far at
        // distance 3, though in full 3D it is about 100 away.
        Child(parent, "far", 3, 0, 0);
        var flatNear = Child(parent, "deep", 1, 0, 100);
        Assert.Same(flatNear, Run(new CaltavelGetNearestChild { ParentGO = parent, Z = false }).StoreGO.Value);
    }

    [Fact]
    public void AnimZeroMovesTheParentToTheChildAndTheChildStaysPut()
    {
        var parent = new GameObject("P");
        // Worked case: the child's world position is (10,0,0) plus (1,2) scaled by 2 and turned 90
        // degrees, (10,0,0)+(-4,2,0)=(6,2,0); the parent moves there and the child's local
        // position becomes zero, so the child keeps its world spot.
        parent.transform.position = new Vector3(10, 0, 0);
        parent.transform.localScale = new Vector3(2, 2, 2);
        parent.transform.rotation = Quaternion.Euler(0, 0, 90);
        var child = Child(parent, "C", 1, 2);
        Run(child, new Caltavel_AnimZeroAction());
        Near(new Vector3(6, 2, 0), parent.transform.position);
        Assert.Equal(Vector3.zero, child.transform.localPosition);
    }

    [Fact]
    public void ScenarStringReadsOnlyFilledVariables()
    {
        ScenarioPlayer.global_vars["[a]"] = "val";
        // An empty value counts as unset: the action leaves storeString at its preset keep instead
        // of overwriting it.
        ScenarioPlayer.global_vars["[b]"] = "";
        Assert.Equal("val", Run(new Caltavel_GetScenarString { nameValue = "[a]" }).storeString.Value);
        Assert.Equal("keep", Run(new Caltavel_GetScenarString { nameValue = "[b]", storeString = "keep" }).storeString.Value);
    }

    [Fact]
    public void SetAlphaVarClampsAndAppliesTheAlpha()
    {
        var go = new GameObject("R");
        go.AddComponent<MeshRenderer>().material.color = new Color(1, 0, 0, 0.2f);
        // The null entry has to be passed over without failing; alpha 1.5 is clamped to 1, written
        // back into the alpha field and applied to the red material.
        var a = Run(new Caltavel_SetAlphaVar { objs = new FsmGameObject[] { go, null as GameObject }, alpha = 1.5f });
        Assert.Equal(1, a.alpha.Value);
        Assert.Equal(new Color(1, 0, 0, 1).ToString(), go.GetComponent<Renderer>().material.color.ToString());
    }

    [Fact]
    public void SetAnimTimeCountsBackFromTheEndWhenReverted()
    {
        var go = new GameObject("A");
        var anim = go.AddComponent<Animation>();
        anim.AddClip(new AnimationClip { length = 2 }, "clip");
        // Normalized 0.25 of a 2 s clip is 0.5 s; reverted, it counts from the end, 2 - 0.5 = 1.5,
        // and the clip is left stopped at that time.
        Run(go, new Caltavel_SetAnimTime { animName = "clip", animTime = 0.25f, normallize = true, revertTime = true });
        Assert.Equal(1.5f, anim["clip"].time);
        Assert.False(anim.isPlaying);
    }

    [Fact]
    public void AnimationIsPlaingFollowsTheAnimationEveryFrame()
    {
        var go = new GameObject("A");
        var anim = go.AddComponent<Animation>();
        anim.AddClip(new AnimationClip { length = 0.1f }, "clip");
        anim.Play();
        // With EveryFrame set, isPlaying is refreshed on each step, so it turns false once the 0.1
        // s clip has run out within the next ten steps.
        var a = Run(go, new AnimationIsPlaing { EveryFrame = true });
        Assert.True(a.isPlaying.Value);
        UnityHost.Steps(10);
        Assert.False(a.isPlaying.Value);
    }

    /// <summary>
    /// Sets the screen size, then reads what Aspect_SetFloat stores for pad 0, p4 10 and p5 20.
    /// </summary>
    static float Band(int width, int height)
    {
        UnityHost.SetScreen(width, height);
        return Run(new Aspect_SetFloat { pad = 0, p4 = 10, p5 = 20 }).store.Value;
    }

    [Fact]
    public void AspectBandsBlendPadToP4ToP5()
    {
        MakeCamera();
        // The ratio of the longer side to the shorter picks the value: 1.3 gives pad, 1.4 lands
        // halfway at 5, 1.5 gives p4 and 1.77 gives p5; portrait 1000x1900 and 1000x1400 give the
        // same results as ratios 1.9 and 1.4.
        Near(0, Band(1300, 1000)); Near(5, Band(1400, 1000)); Near(10, Band(1500, 1000));
        Near(20, Band(1770, 1000)); Near(20, Band(1000, 1900)); Near(5, Band(1000, 1400));
    }

    [Fact]
    public void AspectSettersUseTheSameBands()
    {
        // At 1400x1000 every setter lands halfway from pad to p4, so vectors (0,0,0) and (2,2,2)
        // give (1,1,1), and camera sizes 0 and 2 give 1.
        var cam = MakeCamera(5, 1400, 1000);
        var parent = new GameObject("P");
        parent.transform.position = new Vector3(100, 0, 0);
        parent.transform.localScale = new Vector3(2, 2, 2);
        var go = Child(parent, "C");
        Vector3 pad = Vector3.zero, p4 = new Vector3(2, 2, 2), p5 = new Vector3(8, 8, 8), mid = Vector3.one;
        // The parent at x 100 with scale 2 shows that the position is set in world space and the
        // default scale space is world, checked by lossyScale, while Space.Self sets localScale
        // directly.
        Run(go, new Aspect_SetPos { pad = pad, p4 = p4, p5 = p5 });
        Run(go, new Aspect_SetScale { pad = pad, p4 = p4, p5 = p5 });
        Near(mid, go.transform.position);
        Near(mid, go.transform.lossyScale);
        Run(go, new Aspect_SetScale { pad = pad, p4 = p4, p5 = p5, space = Space.Self });
        Near(mid, go.transform.localScale);
        Near(mid, Run(new Aspect_SetV3 { pad = pad, p4 = p4, p5 = p5 }).store.Value);
        Run(new Aspect_Set_Cam_Size { pad = 0, p4 = 2, p5 = 8 });
        Near(1, cam.orthographicSize);
    }

    [Fact]
    public void SortChildrenByXKeepsWorldPositions()
    {
        var box = new GameObject("Box");
        box.transform.position = new Vector3(5, 0, 0);
        // Children at local x 3, 1 and 2 in a box at x 5 are reordered by x; the first child still
        // sits at world x 6, and no helper object named New Game Object may be left behind.
        foreach (var x in new[] { 3, 1, 2 }) Child(box, "c" + x, x);
        Run(box, new BOX_SortChildByXPos());
        Assert.Equal(new[] { "c1", "c2", "c3" }, box.transform.Cast<Transform>().Select(t => t.name));
        Assert.Equal(new Vector3(6, 0, 0), box.transform.GetChild(0).position);
        Assert.DoesNotContain(Object.FindObjectsOfType<GameObject>(), g => g.name == "New Game Object");
    }

    [Fact]
    public void ButtonsAnimControllerSignalsThePaintStateWhenTheScrollerSettles()
    {
        var monsters = new GameObject("Monsters");
        // Layout the controller reads: first and last children of Monsters, a slot/box holding
        // five parts with 7_m under the fifth, and an inactive 7_NUM under first.
        var first = Child(monsters, "first");
        var box = Child(Child(monsters, "slot"), "box");
        for (int i = 0; i < 5; i++) Child(box, "part" + i);
        Child(box.transform.GetChild(4).gameObject, "7_m");
        Child(monsters, "last");
        Child(first, "7_NUM").SetActive(false);
        var bobr = new GameObject("Bobr");
        var fsm = Fsm(monsters, new ButtonsAnimController { Bobr = bobr, length = 4, inEvent = new FsmEvent("In"), outEvent = new FsmEvent("Out") }, "In", "Out");
        // Bobr moves between the first two steps and stands still after the second, so the FSM
        // stays in Start until the third step, when inEvent moves it to In.
        bobr.transform.position = new Vector3(6, 0, 0);
        UnityHost.Step();
        bobr.transform.position = new Vector3(8.5f, 0, 0);
        UnityHost.Step();
        Assert.Equal("Start", fsm.ActiveStateName);
        UnityHost.Step();
        Assert.Equal("In", fsm.ActiveStateName);
    }

    [Fact]
    public void ChangerToCorrectNumForcesTheCorrectChildOnTheFirstRound()
    {
        var nums = new GameObject("Nums");
        var five = Child(nums, "5_NUM");
        // On the first round the action picks the child named after CorrectNumber, clears the
        // first-round flag and stores a wait between 1.2 and 1.8 s.
        var a = Run(nums, new ChangerToCorrectNum { CorrectNumber = 5, IsThisFirstRound = true });
        Assert.Same(five, a.storeResult.Value);
        Assert.False(a.IsThisFirstRound.Value);
        Assert.InRange(a.TimeForWait.Value, 1.2f, 1.8f);
    }

    [Fact]
    public void PikabooPositionIsBadNearAnyChildOfEitherParent()
    {
        GameObject p1 = new GameObject("P1"), p2 = new GameObject("P2");
        // The child's offset (3,4) is 5 in the plane and its z of 50 is ignored; at distance 5.1
        // the spot is too near and false is stored, while at exactly 5 it is not strictly nearer
        // and is accepted.
        Child(p2, "c", 3, 4, 50);
        Assert.False(Run(new CheckPosForPikabooGO { Parent1 = p1, Parent2 = p2, posToTest = Vector3.zero, distance = 5.1f }).storeValue.Value);
        Assert.True(Run(new CheckPosForPikabooGO { Parent1 = p1, Parent2 = p2, posToTest = Vector3.zero, distance = 5 }).storeValue.Value);
    }

    [Fact]
    public void ColorForLevelPaintsTheLevelColourAndIgnoresOthers()
    {
        var go = new GameObject("N");
        go.AddComponent<MeshRenderer>();
        Run(go, new ColorForLevel { Num = 1 });
        Assert.Equal(new Color(0xe1 / 255f, 0x0f / 255f, 0xca / 255f, 0xd7 / 255f).ToString(), go.GetComponent<Renderer>().material.color.ToString());
        // Num 11 leaves the colour as level 1 set it, checked through the alpha.
        Run(go, new ColorForLevel { Num = 11 });
        Assert.Equal(0xd7 / 255f, go.GetComponent<Renderer>().material.color.a);
    }

    [Fact]
    public void CorrectRandomizerCountsStreaksAndAsksForAReplay()
    {
        FsmInt corr = 0, uncorr = 1;
        // corr and uncorr are FsmInts shared by every answer, so the counts carry from one answer
        // to the next; names starting with 10 match needNum 10.
        PlayMakerFSM Answer(string name) => Fsm(new GameObject(name), new CorrectRandomizerNums { num = new GameObject(name), needNum = 10, corrNum = corr, uncorrNum = uncorr, replayEv = new FsmEvent("Replay") }, "Replay");
        // Two correct answers raise corr to 2 and reset uncorr from 1 to 0.
        Answer("10a"); Answer("10b"); UnityHost.Step();
        Assert.Equal((2, 0), (corr.Value, uncorr.Value));
        // A third correct answer in a row sends replayEv; the wrong answer after it resets corr to
        // 0 and counts uncorr up to 1.
        var third = Answer("10c"); UnityHost.Step();
        Assert.Equal("Replay", third.ActiveStateName);
        Answer("3d"); UnityHost.Step();
        Assert.Equal((0, 1), (corr.Value, uncorr.Value));
    }

    [Fact]
    public void DestroyAllChildrenEmptiesTheObjectAtTheEndOfTheFrame()
    {
        var go = new GameObject("P");
        Child(go, "a"); Child(go, "b");
        // Both children are gone after the single step that Run takes.
        Run(go, new DestroyAllChildrenGO());
        Assert.Equal(0, go.transform.childCount);
    }

    [Fact]
    public void FadingOverlaysTheViewOrLoadsTheFirstScene()
    {
        var cam = MakeCamera(5, 750, 500);
        // Fade mode 0 builds an appearing overlay and mode 2 a disappearing one, each returned
        // through storeFad.
        var fadeIn = Run(new FadingAndLoadLevelAction { someShit = 0, fadingTime = 1 }).storeFad.Value;
        var fadeOut = Run(new FadingAndLoadLevelAction { someShit = 2, fadingTime = 1 }).storeFad.Value;
        // Size 5 at 750x500 gives half-extents 7.5 by 5, the overlay's corner vertex; at z -9 the
        // overlay sits one unit in front of the camera at -10.
        Assert.Equal(new Vector3(7.5f, 5, 0), fadeIn.GetComponent<MeshFilter>().mesh.vertices[2]);
        Assert.Equal(new Vector3(0, 0, -9), fadeIn.transform.position);
        Assert.Equal("WhiteFade", fadeIn.GetComponent<Renderer>().material.mainTexture.name);
        Assert.True(fadeIn.GetComponent<Appear_Disappear>().appear);
        Assert.False(fadeOut.GetComponent<Appear_Disappear>().appear);
        int loads = 0;
        UnityHost.AddScene(1, () => loads++);
        // Mode 1 loads scene 1 exactly once, and the main camera must still exist afterwards.
        Run(new FadingAndLoadLevelAction { someShit = 1 });
        Assert.Equal(1, loads);
        Assert.NotNull(Camera.main);
    }
}
