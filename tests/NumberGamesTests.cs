/// <summary>
/// Checks the number-game actions: one reads numbers out of object names, one picks a monster by
/// position, one fills slot hierarchies with copies of numbered templates, and one rolls those
/// slots as a watched object moves. Each test builds the exact child layout that its action walks
/// through.
/// </summary>
public class NumberGamesTests : EngineTest
{
    [Fact]
    public void VerificationNumberClickTellsRightFromWrongByTheR()
    {
        // The two owners differ only in the leading R of their names, and that decides which event
        // is sent.
        var right = Fsm(new GameObject("R7"), new VerificationNumberClick(), "CorrectObjectClick", "InCorrectObjectClick");
        var wrong = Fsm(new GameObject("N7"), new VerificationNumberClick(), "CorrectObjectClick", "InCorrectObjectClick");
        UnityHost.Step();
        Assert.Equal("CorrectObjectClick", right.ActiveStateName);
        Assert.Equal("InCorrectObjectClick", wrong.ActiveStateName);
    }

    [Fact]
    public void AudioNumClickPlaysTheNumberSoundOfTheLanguage()
    {
        MakeCamera();
        TestFiles.Resources(("Sounds/_NumberSounds/en/NUMBER_10", 0.5f));
        // numStartIndex 3 skips the first three characters of Num10 and leaves 10, so the clip is
        // NUMBER_10 from the en folder.
        Fsm(new GameObject("Num10"), new Monsters_AudioNumClick { numStartIndex = 3, language = "en" });
        UnityHost.Step();
        var sound = Object.FindObjectsOfType<AudioSource>().Single();
        Assert.Equal("NUMBER_10", sound.clip.name);
        Assert.True(sound.isPlaying);
    }

    // A monster slot: child(0) -> child(4) -> the monster named by its number.
    static Transform Slot(GameObject parent, string monster, float x)
    {
        var box = Child(Child(parent, "slot"), "box");
        for (int i = 0; i < 5; i++) Child(box, "part" + i);
        // The monster is added under part 4, so it is that part's first child.
        var m = Child(box.transform.GetChild(4).gameObject, monster);
        m.transform.position = new Vector3(x, 0, 0);
        return m.transform;
    }

    [Fact]
    public void MainScreenGoToPlayPicksTheNearestMonsterAndItsPaintState()
    {
        var monsters = new GameObject("Monsters");
        var first = Child(monsters, "first");
        Slot(monsters, "3_m", 0);
        Slot(monsters, "10_m", 5);
        Child(monsters, "last");
        Child(first, "10_NUM").SetActive(false);
        Child(first, "3_NUM");
        var action = new MainScreenGoToPlay { zeroPositionMonster = new Vector3(4, 1, 9) };
        Fsm(monsters, action);
        UnityHost.Step();
        // Monsters' children in order are first, the 3 slot at x 0, the 10 slot at x 5, and last.
        // From x 4 the 10 monster is nearer (1 against 4), so 10 is chosen.
        Assert.Equal(10, action.neededNumber.Value);
        // storePaint is expected true here, with first's 10_NUM child inactive and its 3_NUM child
        // active.
        Assert.True(action.storePaint.Value);
    }

    [Fact]
    public void ZapolneniyeGorkiFillsFourSlotsWrappingWithinOneToTen()
    {
        var nums = new GameObject("Nums");
        // Templates start inactive, and the last assert shows the action leaves them that way
        // while the copies are active.
        for (int n = 1; n <= 10; n++) Child(nums, n + "_PERS_CONTROL").SetActive(false);
        var gorka = new GameObject("Gorka");
        for (int i = 0; i < 4; i++) Slot(gorka, "slot" + i, 0);
        Fsm(gorka, new ZapolneniyeGorkiAtStart { parentForAllNums = nums, neededNum = 9 });
        UnityHost.Step();
        // The copy is child 1 under part 4 because Slot already placed a monster at index 0.
        var names = Enumerable.Range(0, 4).Select(i => gorka.transform.GetChild(i).GetChild(0).GetChild(4).GetChild(1).name);
        // Starting one below neededNum 9 gives 8, 9 and 10, then wraps past 10 back to 1.
        Assert.Equal(new[] { "8_PERS_CONTROL(Clone)", "9_PERS_CONTROL(Clone)", "10_PERS_CONTROL(Clone)", "1_PERS_CONTROL(Clone)" }, names);
        Assert.True(gorka.transform.GetChild(2).GetChild(0).GetChild(4).GetChild(1).gameObject.activeSelf);
        Assert.False(nums.FindChild("10_PERS_CONTROL").activeSelf);
    }

    [Fact]
    public void GorkaRollsTheNumberSlotsAndSetsTheAnimationTime()
    {
        var nums = new GameObject("Nums");
        for (int n = 1; n <= 10; n++) Child(Child(nums, "n" + n), n + "_num");
        var gorka = new GameObject("Gorka");
        var anim = gorka.AddComponent<Animation>();
        anim.AddClip(new AnimationClip { length = 2 }, "roll");
        // Four item/BOX_PERS holders start with 1_num to 4_num. slots keeps the BOX_PERS
        // transforms.
        var slots = Enumerable.Range(1, 4).Select(n => Child(Child(Child(gorka, "item"), "BOX_PERS"), n + "_num").transform.parent).ToArray();
        var bobr = new GameObject("Bobr");
        Fsm(gorka, new Monster_Gorka_PereschetBobruyska { animName = "roll", GOWithBobruyskScript = bobr, GOWithAllNums = nums, dontneedtosdwig = true, Length = 100 });
        UnityHost.Step();
        bobr.transform.position = new Vector3(-150, 0, 0);
        // The first step runs with bobr at 0; moving it to −150 makes the second step roll the
        // slots.
        UnityHost.Step();
        // Each slot moves one number up, and the last takes a fresh copy of 5_num. The old
        // children are removed, so each slot keeps exactly one.
        Assert.Equal(new[] { "2_num", "3_num", "4_num", "5_num(Clone)" }, slots.Select(s => s.GetChild(0).name));
        Assert.All(slots, s => Assert.Equal(1, s.childCount));
        // The roll clip is expected at 1 s, half of its 2 s length.
        Near(1f, anim["roll"].time);
    }
}
