/// <summary>
/// Covers actions that start animations and sounds and report when they end. Sounds are found as
/// main-camera children named Audio: plus the clip name, and clips come from test resources with
/// set lengths. The tests step time to check that events come only after those lengths and that
/// sound objects go away once finished or left.
/// </summary>
public class ScenarioSoundTests : EngineTest
{
    GameObject Animated(params (string name, float length)[] clips)
    {
        // Each animated test object comes with a main camera, because sounds are looked up under
        // it.
        MakeCamera();
        var go = new GameObject("Pers");
        var anim = go.AddComponent<Animation>();
        foreach (var (name, length) in clips) anim.AddClip(new AnimationClip { length = length }, name);
        return go;
    }

    /// <summary>
    /// Returns null when no matching sound child exists, which the tests use to check removal.
    /// </summary>
    static AudioSource Sound(string name) => Camera.main.gameObject.FindChild("Audio:" + name)?.GetComponent<AudioSource>();

    [Fact]
    public void PlayWithSoundPlaysClipAndSoundThenFinishes()
    {
        var go = Animated(("Jump", 1));
        TestFiles.Resources(("Sounds/Jump", 0.5f));
        var fsm = Fsm(go, new PlayWithSound { animName = "Jump", audioVolume = 0.5f, StartedEvent = new FsmEvent("Started"), finishEvent = new FsmEvent("Done") }, "Done");
        UnityHost.Step(0.1f);
        Assert.True(go.GetComponent<Animation>().IsPlaying("Jump"));
        Assert.Equal(0.5f, Sound("Jump").volume);
        UnityHost.Steps(9, 0.1f);
        // At 1.0 s, equal to the clip length, the state has not finished yet; the next 0.2 s ends
        // it.
        Assert.Equal("Start", fsm.ActiveStateName);
        UnityHost.Steps(2, 0.1f);
        Assert.Equal("Done", fsm.ActiveStateName);
        // Finishing removes the camera's Jump sound object.
        Assert.Null(Sound("Jump"));
    }

    [Fact]
    public void PlayWithSoundWaitsForThePreviousAnimation()
    {
        var go = Animated(("Idle", 0.5f), ("Jump", 1));
        go.GetComponent<Animation>().Play("Idle");
        Fsm(go, new PlayWithSound { animName = "Jump", NeedToWaitForEndPrevAnim = true, finishEvent = new FsmEvent("Done") }, "Done");
        UnityHost.Steps(3, 0.1f);
        Assert.False(go.GetComponent<Animation>().IsPlaying("Jump"));
        UnityHost.Steps(3, 0.1f);
        // Idle lasts 0.5 s. After 0.3 s Jump has not started, and after 0.6 s it has.
        Assert.True(go.GetComponent<Animation>().IsPlaying("Jump"));
    }

    [Fact]
    public void PlayWithSoundFallsBackToThePitchedSoundDropsALoopOnExitAndFinishesWithoutAClip()
    {
        var go = Animated(("Jump", 1));
        TestFiles.Resources(("Sounds/HighJump", 0.5f));
        var fsm = Fsm(go, new PlayWithSound { animName = "Jump", highLowMedium = "High", LoopMode = true, audioVolume = 0.7f, finishEvent = new FsmEvent("Done") }, "Stop");
        var missing = Fsm(Animated(("Jump", 1)), new PlayWithSound { animName = "Nope" });
        var animatorOnly = new GameObject("Animator");
        animatorOnly.AddComponent<Animator>();
        var noAnimation = Fsm(animatorOnly, new PlayWithSound { animName = "Jump" });
        UnityHost.Steps(20, 0.1f);
        // Only Sounds/HighJump exists, and with highLowMedium High the action plays that prefixed
        // clip, looping at volume 0.7 across 2 s of steps.
        Assert.True(Sound("HighJump").loop);
        Assert.Equal(0.7f, Sound("HighJump").volume);
        fsm.SendEvent("Stop");
        UnityHost.Step();
        // Leaving the state through Stop removes the looping sound.
        Assert.Null(Sound("HighJump"));
        Assert.Equal("FINISHED", missing.ActiveStateName);
        // An unknown animation name, and an object with only an Animator, both finish at once.
        Assert.Equal("FINISHED", noAnimation.ActiveStateName);
    }

    [Fact]
    public void PlayAudioClipPlaysThenFinishesAfterTheClip()
    {
        MakeCamera();
        TestFiles.Resources(("Sounds/Pop", 0.5f));
        var fsm = Fsm(new GameObject("A"), new PlayAudioClip { clipName = "Pop", volume = 0.3f, speed = 2, startEvent = new FsmEvent("Started"), finishEvent = new FsmEvent("Done") }, "Done");
        var missing = Fsm(new GameObject("B"), new PlayAudioClip { clipName = "Nope", finishEvent = new FsmEvent("Done") }, "Done");
        UnityHost.Step(0.1f);
        // volume is passed through and speed becomes the sound's pitch.
        Assert.Equal((0.3f, 2f), (Sound("Pop").volume, Sound("Pop").pitch));
        // A missing clip finishes in the first frame.
        Assert.Equal("FINISHED", missing.ActiveStateName);
        UnityHost.Steps(3, 0.1f);
        Assert.Equal("Start", fsm.ActiveStateName);
        UnityHost.Steps(2, 0.1f);
        // The 0.5 s clip at pitch 2 still holds the state at 0.4 s and has finished by 0.6 s. So
        // the finish follows the clip's length, not the shorter time the pitch would give.
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void MouseClickActClicksAfterTheFirstSecondAndBouncesTheParent()
    {
        var parent = Animated(("Bounce", 1));
        var button = Child(parent, "Button");
        Fsm(button, new MouseClickAct { NeedToBounce = true });
        UnityHost.Step();
        // In the first frame no click sound is made, while the parent's Bounce animation does
        // play.
        Assert.Null(Sound("Click"));
        Assert.True(parent.GetComponent<Animation>().isPlaying);
        UnityHost.Steps(70);
        Fsm(button, new MouseClickAct());
        UnityHost.Step();
        // After 70 more frames, a new click action does play the Click sound.
        Assert.NotNull(Sound("Click"));
    }

    [Fact]
    public void ScenarioSetLanguageWritesTheVariable()
    {
        ScenarioPlayer.global_vars["[Lang]"] = "en";
        Fsm(new GameObject("L"), new Monster_ScenarioSetLanguage { nameVar = "[Lang]", varValue = "ru" });
        Fsm(new GameObject("M"), new Monster_ScenarioSetLanguage { nameVar = "[New]", varValue = "x" });
        UnityHost.Step();
        Assert.Equal("ru", ScenarioPlayer.global_vars["[Lang]"]);
        Assert.Equal("x", ScenarioPlayer.global_vars["[New]"]);
        // A name not present before is still written, but the error text is logged.
        Assert.Contains("Error: [New]is not found", UnityHost.Log);
    }

    [Fact]
    public void LookersFollowTheirTargetUntilTurnedOff()
    {
        var vedro = new GameObject("Vedro");
        var eye = Child(vedro, "Eye").AddComponent<Looker>();
        var target = new GameObject("Target");
        target.transform.position = new Vector3(0, 5, 0);
        Fsm(target, new LoockerControl { Vedro = vedro });
        UnityHost.Steps(2);
        // An eye on the bucket, with the target straight above, turns to 90 degrees.
        Near(90, eye.transform.eulerAngles.z, 0.01f);
        Fsm(vedro, new LoockersOff());
        UnityHost.Step();
        // LoockersOff on the bucket disables the child eye component.
        Assert.False(eye.enabled);
    }

    [Fact]
    public void SetShadowPlaneMovesTheCasterToTheNewPlane()
    {
        var oldPlane = new GameObject("Old").AddComponent<Shadow2DPlane>();
        var newPlane = new GameObject("New").AddComponent<Shadow2DPlane>();
        var caster = new GameObject("C").AddComponent<Shadow2DCaster>();
        var loose = new GameObject("L").AddComponent<Shadow2DCaster>();
        caster.ShadowPlane = oldPlane; oldPlane.AddCaster(caster);
        Fsm(caster.gameObject, new SetShadowPlane { shadowPlane = newPlane.gameObject });
        Fsm(loose.gameObject, new SetShadowPlane { shadowPlane = newPlane.gameObject });
        UnityHost.Step();
        // The caster is taken off its old plane.
        Assert.Empty(oldPlane.Casters);
        // Both casters join the new plane in machine creation order, including the loose one that
        // had no plane before.
        Assert.Equal(new[] { caster, loose }, newPlane.Casters);
        Assert.Same(newPlane, loose.ShadowPlane);
    }

    [Fact]
    public void ShadowBouncingPeaksAtAQuarterThenRestoresOnEachEntry()
    {
        var go = new GameObject("Ball");
        go.transform.position = new Vector3(1, 2, 3);
        var cast = go.AddComponent<Shadow2DCaster>();
        var fsm = Fsm(go, new ShadowBouncingAction { startScale = Vector3.one, maxScale = new Vector3(2, 2, 2), maxDistance = 4, time = 1, FinishEvent = new FsmEvent("Done") }, "Done");
        UnityHost.Steps(5, 0.05f);
        // At 0.25 s, a quarter of time 1, the scale reaches maxScale and the distance reaches
        // maxDistance. z is held at −2000 while bouncing.
        Near(2, go.transform.localScale.x); Near(4, cast.DistanceToPlane);
        Assert.Equal(-2000, go.transform.position.z);
        UnityHost.Steps(10, 0.05f);
        // At 0.75 s the bounce is down to scale 1.25 and distance 1.
        Near(1.25f, go.transform.localScale.x); Near(1, cast.DistanceToPlane);
        UnityHost.Steps(6, 0.05f);
        Assert.Equal(new Vector3(1, 2, 3), go.transform.position);
        Assert.Equal((1f, 0f), (go.transform.localScale.x, cast.DistanceToPlane));
        // After 1.05 s the position, scale and distance are back where they began, and the finish
        // event has fired.
        Assert.Equal("Done", fsm.ActiveStateName);
        fsm.Fsm.States.First(s => s.Name == "Done").AddTransition("Again", "Start");
        fsm.SendEvent("Again");
        UnityHost.Steps(5, 0.05f);
        // Entering Start again runs the bounce from the restored values and peaks again after 0.25
        // s.
        Near(2, go.transform.localScale.x);
    }

    [Fact]
    public void AScenarioBroadcastsItsEndOnce()
    {
        int ends = 0;
        Messenger.AddListener(ScenarioStages.Stage_End.EventName, () => ends++);
        Animated(("Scenario", 0.5f)).AddComponent<ScenarioPlayer>();
        UnityHost.Steps(4, 0.1f);
        Assert.Equal(0, ends);
        UnityHost.Steps(5, 0.1f);
        // The 0.5 s Scenario clip has not ended at 0.4 s. By 0.9 s Stage_End has been broadcast
        // exactly once, not once per later frame.
        Assert.Equal(1, ends);
    }
}
