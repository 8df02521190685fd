/// <summary>
/// Checks actions that copy templates, name and place the copies, and search children by name,
/// index path, position or height band. Several tests build templates as inactive children, so
/// copies show up by their (Clone) names and active state.
/// </summary>
public class SpawningTests : EngineTest
{
    /// <summary>
    /// Each child is named childName plus its index, placed at x equal to that index and
    /// deactivated.
    /// </summary>
    static GameObject Parent(string name, int count, string childName = "c")
    {
        var p = new GameObject(name);
        for (int i = 0; i < count; i++) Child(p, childName + i, i, 0).SetActive(false);
        return p;
    }

    [Fact]
    public void InstantKlyaksaCopiesTheNumberedBlotBehindTheBubble()
    {
        var blots = Parent("Blots", 10);
        var bubble = new GameObject("x3a");
        bubble.transform.position = new Vector3(2, 3, 4);
        bubble.transform.rotation = Quaternion.Euler(0, 0, 30);
        var ten = new GameObject("b10");
        Fsm(bubble, new InstantKlyaksa { KlyaksasParent = blots });
        Fsm(ten, new InstantKlyaksa { KlyaksasParent = blots });
        UnityHost.Step();
        // Bubble x3a maps to c2: the 3 in its name, counted from 1, picks child index 2.
        var copy = GameObject.Find("c2(Clone)");
        // The copy takes the bubble's position with z one larger, 4 to 5, and the bubble's
        // rotation.
        Assert.Equal(new Vector3(2, 3, 5), copy.transform.position);
        Assert.Equal(bubble.transform.rotation, copy.transform.rotation);
        // The bubble itself is shrunk to zero scale.
        Assert.Equal(Vector3.zero, bubble.transform.localScale);
        // b10 maps to c9, the last template.
        Assert.NotNull(GameObject.Find("c9(Clone)"));
    }

    [Fact]
    public void InstantShadowNamesPlacesAndStepsTheNextShadow()
    {
        var parent = new GameObject("Shadows");
        var action = new InstantShadow { GOForInstantiate = new GameObject("Shadow"), NeededNum = 5, Counter = 4, Distance = 2, scale = new Vector3(2, 2, 1) };
        Fsm(parent, action);
        UnityHost.Step();
        var shadow = parent.transform.GetChild(0);
        // With NeededNum 5 and Counter 4, the new shadow is named 1thShadow, from 5 − 4.
        Assert.Equal("1thShadow", shadow.name);
        Assert.Equal(new Vector3(2, 2, 1), shadow.localScale);
        // StartPosition moves Distance 2 along x from zero, and no row shift happens.
        Assert.Equal(new Vector3(2, 0, 0), action.StartPosition.Value);
        Assert.False(action.isSdvig.Value);
    }

    [Fact]
    public void InstantShadowStartsTheSecondRowOnce()
    {
        var action = new InstantShadow { GOForInstantiate = new GameObject("Shadow"), NeededNum = 5, Counter = 2, Distance = 2 };
        Fsm(new GameObject("Shadows"), action);
        UnityHost.Step();
        // Counter 2 names the shadow 3thShadow, from 5 − 2.
        Assert.Equal("3thShadow", GameObject.Find("Shadows").transform.GetChild(0).name);
        // This time StartPosition jumps to the second row at (−4, −2) and isSdvig is raised.
        Assert.Equal(new Vector3(-4, -2, 0), action.StartPosition.Value);
        Assert.True(action.isSdvig.Value);
    }

    [Fact]
    public void SecondGameSpawnsCountedCopiesStackedInDepthThenReportsTheLast()
    {
        var parent = new GameObject("Game");
        var fsm = parent.AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Spawn", new InstantiateGameObjForSecondGameAction { GOForInstantiate = new GameObject("Ball"), Counter = 2, StartPosition = new Vector3(1, 2, 0), LastInstantiate = new FsmEvent("Last") })
            .AddTransition("FINISHED", "Spawn").AddTransition("Last", "Last");
        fsm.Fsm.AddState("Last");
        UnityHost.Step();
        Assert.Equal("Last", fsm.ActiveStateName);
        Assert.Equal(2, parent.transform.childCount);
        // The second copy sits at the start position pushed to z 20 and is active.
        Assert.Equal(new Vector3(1, 2, 20), parent.transform.GetChild(1).position);
        Assert.True(parent.transform.GetChild(1).gameObject.activeSelf);
    }

    [Fact]
    public void ShadowControllerMovesTheTableShadowToTheNextShadow()
    {
        var shadows = new GameObject("Shadows");
        Child(shadows, "1thShadow", 5, 6);
        var stol = new GameObject("Stol");
        var action = new ShadowController { StolShadow = stol };
        Fsm(shadows, action);
        var past = Fsm(new GameObject("Past"), new ShadowController { ParentShadowGObj = new FsmOwnerDefault(shadows), Counter = 1, StolShadow = stol });
        UnityHost.Step();
        // Starting from Counter 0, the action finds 1thShadow, moves the table shadow to its (5,6)
        // and counts up to 1.
        Assert.Equal(1, action.Counter.Value);
        Assert.Equal(new Vector3(5, 6, 0), stol.transform.position);
        // With Counter already 1, the same hierarchy makes the second action simply finish.
        Assert.Equal("FINISHED", past.ActiveStateName);
    }

    [Fact]
    public void PickShadowFindsTheSameNamedShadowWithinReach()
    {
        var shadows = new GameObject("Shadows");
        Child(shadows, "Cat", 5, 0);
        var near = Child(shadows, "Cat", 0, 0, 50);
        Child(shadows, "Dog", 0.2f, 0);
        Child(shadows, "Cat", 0.1f, 0);
        PlayMakerFSM Pick(float x, PickShadowEventScript a)
        {
            var mouse = new GameObject("Mouse");
            mouse.transform.position = new Vector3(x, 0, 0);
            return Fsm(mouse, a, "Found", "Not");
        }
        var action = new PickShadowEventScript { ParentShadow = shadows, ParentGO = new GameObject("Cat"), Distance = 1, CorrectShadowFounded = new FsmEvent("Found"), Not = new FsmEvent("Not") };
        // The mouse at x 0.5 with Distance 1 picks the Cat at z 50, which comes before the Cat at
        // x 0.1 in child order, so z plays no part in the reach test. The Dog is passed over by
        // name.
        var found = Pick(0.5f, action);
        // At x 2.5 the closest Cat is 2.4 away, beyond Distance 1.
        var missed = Pick(2.5f, new PickShadowEventScript { ParentShadow = shadows, ParentGO = action.ParentGO, Distance = 1, CorrectShadowFounded = new FsmEvent("Found"), Not = new FsmEvent("Not") });
        UnityHost.Step();
        Assert.Equal("Found", found.ActiveStateName);
        Assert.Same(near, action.store.Value);
        Assert.Equal("Not", missed.ActiveStateName);
    }

    [Fact]
    public void PickChildForRukaFindsAChildWithinTheBand()
    {
        var parent = new GameObject("Items");
        Child(parent, "low", 0, 0); Child(parent, "mid", 0, 5); var high = Child(parent, "high", 0, 10);
        var action = new PickChildObjectForRuka { ParentGObj = parent, MinY = 1, MaxY = 20 };
        var found = Fsm(new GameObject("Ruka"), action, "ValidGObjFounded", "NoValidGameObj");
        var none = Fsm(new GameObject("Ruka2"), new PickChildObjectForRuka { ParentGObj = parent, MinY = 30, MaxY = 40 }, "ValidGObjFounded", "NoValidGameObj");
        var empty = Fsm(new GameObject("Ruka3"), new PickChildObjectForRuka { ParentGObj = new GameObject("Empty"), MinY = 1, MaxY = 20 }, "ValidGObjFounded", "NoValidGameObj");
        UnityHost.Step();
        Assert.Equal("ValidGObjFounded", found.ActiveStateName);
        // mid and high both lie between MinY 1 and MaxY 20; the test expects high.
        Assert.Same(high, action.ValidGObj.Value);
        Assert.Equal("NoValidGameObj", none.ActiveStateName);
        // A parent with no children ends in the not-found state.
        Assert.Equal("NoValidGameObj", empty.ActiveStateName);
    }

    [Fact]
    public void GetChildNumNumFollowsThePathAndWrapsIndexes()
    {
        var root = Parent("Root", 3);
        var target = Child(root.transform.GetChild(2).gameObject, "target");
        // Index 5 wraps to 2 among root's three children, then 0 picks target under c2.
        var action = new GetChildNumNum { childIndexes = new FsmInt[] { 5, 0 } };
        Fsm(root, action);
        UnityHost.Step();
        Assert.Same(target, action.store.Value);
    }

    [Fact]
    public void SetActiveAndMassSetActiveSwitchObjects()
    {
        var one = new GameObject("One");
        var a = new GameObject("A"); var b = new GameObject("B");
        Fsm(new GameObject("Game"), new SetActiveGO { gameObject = new FsmOwnerDefault(one), IsActive = false });
        // A null entry sits between a and b, and b is still switched off.
        Fsm(new GameObject("Game2"), new MassSetActiveGO { gameObjects = new FsmGameObject[] { a, null as GameObject, b }, IsActive = false });
        UnityHost.Step();
        Assert.False(one.activeSelf);
        Assert.False(a.activeSelf || b.activeSelf);
    }

    [Fact]
    public void ZamokAndInitShadowFinishAtOnce()
    {
        var zamok = Fsm(new GameObject("Z"), new ZamokAction());
        var init = Fsm(new GameObject("I"), new InitShadowForPryatki());
        UnityHost.Step();
        Assert.Equal("FINISHED", zamok.ActiveStateName);
        // Both actions finish in the first frame.
        Assert.Equal("FINISHED", init.ActiveStateName);
    }
}
