/// <summary>
/// Runs each movement action on one object, steps frames of fixed length, and compares the
/// position, rotation or scale reached with values worked out from the action's settings. Where a
/// finish event is given, the tests also check that its state is entered only once the motion ends.
/// </summary>
public class MovementTests : EngineTest
{
    /// <summary>
    /// Creates an object named Mover at the given world point, with z defaulting to 0.
    /// </summary>
    static GameObject At(float x, float y, float z = 0) { var go = new GameObject("Mover"); go.transform.position = new Vector3(x, y, z); return go; }

    [Fact]
    public void MoveToPosBySpeedArrivesAtItsSpeed()
    {
        var go = At(0, 0);
        var fsm = Fsm(go, new MoveToPosBySpeed { Xpos = 10, speed = 5, FinishEv = new FsmEvent("Done") }, "Done");
        UnityHost.Steps(10, 0.1f);
        // Ten 0.1 s steps at speed 5 cover 5 of the 10 units to Xpos.
        Near(5, go.transform.position.x, 0.01f);
        UnityHost.Steps(11, 0.1f);
        // By 2.1 s the travel would be 10.5 units, but the object stops exactly at Xpos 10 and the
        // finish event has moved the machine on.
        Assert.Equal(new Vector3(10, 0, 0), go.transform.position);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void MoveToPositionByTimeMovesFlaggedZeroAxesAndKeepsTheOthers()
    {
        var go = At(4, 3);
        var fsm = Fsm(go, new MoveToPositionByTime { time = 1, X = true, FinishEv = new FsmEvent("Done") }, "Done");
        UnityHost.Steps(5, 0.1f);
        // Halfway through the 1 s time, x has gone from 4 to 2. y keeps 3 because only X is
        // flagged.
        Near(new Vector3(2, 3, 0), go.transform.position, 0.01f);
        UnityHost.Steps(6, 0.1f);
        Assert.Equal(new Vector3(0, 3, 0), go.transform.position);
        Assert.Equal("Done", fsm.ActiveStateName);
    }

    [Fact]
    public void SinusoidalFallCountsSpeedsPerSixtiethOfASecond()
    {
        var go = At(0, 0);
        var fall = new SinusoidalFall();
        fall.Reset();
        fall.amplitude = 0;
        Fsm(go, fall);
        UnityHost.Steps(10, 0.1f);
        // Reset fills in the defaults and zero amplitude removes the sideways swing. That leaves a
        // straight drop, which the test expects to reach 60 units after one second of steps.
        Near(new Vector3(0, -60, 0), go.transform.position);
    }

    [Fact]
    public void SpeedFallingFallsSpinsAndShrinks()
    {
        var go = At(0, 0);
        Fsm(go, new SpeedFalling { speed = 10, spdrotate = 90 });
        UnityHost.Steps(10, 0.1f);
        Near(-10, go.transform.position.y);
        // Turning at 90 degrees per second for one second reads as 270 in eulerAngles, which is
        // −90. The scale is multiplied by 0.95 on each of the ten steps.
        Near(270, go.transform.eulerAngles.z, 0.01f);
        Near(Mathf.Pow(0.95f, 10), go.transform.localScale.x);
    }

    [Fact]
    public void TuchkaMoverSwingsAroundItsShiftedStart()
    {
        var go = At(5, 5);
        var tuchka = new TuchkaMover { XRange = 2, YRange = 1, TX = 3, TY = 1 };
        Fsm(go, tuchka);
        UnityHost.Steps(15, 0.1f);
        // After 1.5 s the object sits at its start minus XRange and YRange, (5−2, 5−1).
        // storeStartPos still holds the unshifted start.
        Near(new Vector3(3, 4, 0), go.transform.position);
        Assert.Equal(new Vector3(5, 5, 0), tuchka.storeStartPos.Value);
    }

    [Fact]
    public void FireworkFliesUnderGravityUntilItsTimeRunsOut()
    {
        var go = At(1, 1, 5);
        var speed = new RandomSpeed4Firework { point = new Vector3(4, 5, 0), spd = 10 };
        var fsm = go.AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Aim", speed).AddTransition("FINISHED", "Fly");
        fsm.Fsm.AddState("Fly", new Mover4Firework { Gravity = 10, Xspd = speed.Xspd, Yspd = speed.Yspd, TimeForFly = 0.35f, timerEvent = new FsmEvent("Out") }).AddTransition("Out", "Out");
        fsm.Fsm.AddState("Out");
        UnityHost.Step(0.1f);
        // The direction from (1,1) to (4,5) is (3,4), of length 5, so spd 10 gives speeds (6,8).
        Near(6, speed.Xspd.Value);
        UnityHost.Steps(2, 0.1f);
        // The values match three flight steps, the first in the same frame as Aim. That gives x =
        // 1 + 6·0.3 = 2.8 and y = 1 + (8+7+6)·0.1 = 3.1, with Gravity 10 taking 1 off Yspd each
        // step; z keeps 5.
        Near(new Vector3(2.8f, 3.1f, 5), go.transform.position);
        Assert.Equal("Fly", fsm.ActiveStateName);
        UnityHost.Step(0.1f);
        // The fourth flight step passes TimeForFly 0.35 and raises the Out event.
        Assert.Equal("Out", fsm.ActiveStateName);
    }

    [Fact]
    public void MoverForSecondGameBouncesOffTheFloorAndKeepsItsSpeed()
    {
        var go = At(0, 1);
        var mover = new MoverForSecondGame { MinPosition = new Vector2(-10, 0), MaxPosition = new Vector2(10, 100), MaxSpeed = new Vector2(5, 5), MinSpeed = new Vector2(-5, -5), YSpeedv = -10, rightLeft = true };
        var fsm = Fsm(go, mover, "Stop");
        UnityHost.Steps(2, 0.2f);
        // Falling at −10 for 0.4 s would pass y 0, so the object is held at MinPosition.y.
        Near(new Vector3(0, 0, 0), go.transform.position);
        fsm.SendEvent("Stop");
        // After the bounce the y speed points up and is capped at MaxSpeed.y, which is 5.
        Near(5, mover.YSpeedv.Value);
    }

    /// <summary>
    /// Builds a falling blot above a bucket at the origin, with the three outcome events as states.
    /// </summary>
    static (GameObject, PlayMakerFSM) Klyaksa(float y, float minYOtpuskaniye)
    {
        var go = At(0, y);
        var fsm = Fsm(go, new KlyaksaFalling
        {
            speed = 10, MinY = 5, MinYOtpuskaniye = minYOtpuskaniye, Vedro = At(0, 0), CheckedDistanceToVedro = 1,
            ArrivedEvent = new FsmEvent("Arrived"), EndFalling = new FsmEvent("End"), ToOtpolzaniye = new FsmEvent("Crawl")
        }, "Arrived", "End", "Crawl");
        return (go, fsm);
    }

    [Fact]
    public void KlyaksaFallingEndsBelowMinY()
    {
        var (go, fsm) = Klyaksa(10, -100);
        UnityHost.Steps(5, 0.1f);
        // Five steps from y 10 at speed 10 reach exactly MinY 5, which does not yet end the fall.
        Assert.Equal("Start", fsm.ActiveStateName);
        UnityHost.Step(0.1f);
        Near(4, go.transform.position.y);
        // The sixth step reaches 4, which is below MinY.
        Assert.Equal("End", fsm.ActiveStateName);
    }

    [Fact]
    public void KlyaksaFallingReportsArrivalBeforeTheLowStart()
    {
        var (_, fsm) = Klyaksa(0.5f, 10);
        UnityHost.Step();
        // At y 0.5 the bucket is within CheckedDistanceToVedro 1. The start is also below
        // MinYOtpuskaniye 10, so the arrival check is the one that wins.
        Assert.Equal("Arrived", fsm.ActiveStateName);
        var (_, low) = Klyaksa(-3, 10);
        UnityHost.Step();
        // At y −3 the bucket is 3 away, so only the low-start case applies.
        Assert.Equal("Crawl", low.ActiveStateName);
    }

    [Fact]
    public void KlyaksaOtpolzanieCrawlsToTheBucket()
    {
        var go = At(10, 0);
        var fsm = Fsm(go, new KlyaksaOtpolzanie { speed = -10, Vedro = At(0, 0), DistanceToVedro = 5, ArrivedEvent = new FsmEvent("Arrived") }, "Arrived");
        UnityHost.Steps(5, 0.1f);
        // Five steps at speed −10 take x from 10 to 5, exactly DistanceToVedro, which does not yet
        // count as arrived.
        Assert.Equal("Start", fsm.ActiveStateName);
        UnityHost.Step(0.1f);
        Near(4, go.transform.position.x);
        // The sixth step brings x to 4, inside the distance.
        Assert.Equal("Arrived", fsm.ActiveStateName);
    }

    [Fact]
    public void FolowMouseForListDriftsTowardThePointerWhileHeld()
    {
        MakeCamera();
        var go = At(0, 0);
        Fsm(go, new FolowMouseForList());
        UnityHost.SetMouse(new Vector2(600, 350), true);
        UnityHost.Steps(10, 0.1f);
        UnityHost.SetMouse(new Vector2(600, 350), false);
        UnityHost.Steps(3, 0.1f);
        Near(new Vector3(2, 1, 0), go.transform.position);
    }

    [Fact]
    public void ReBaseFoodBoxesMovesEachChildToItsLocalPosition()
    {
        var boxes = At(10, 0);
        var box = Child(boxes, "box", 1, 2);
        Fsm(boxes, new Monster_Eda_ReBaseFoodBoxes());
        UnityHost.Step();
        // The box sits at local (1,2) under a parent at x 10. The action moves it to world (1,2),
        // using its local coordinates as world ones.
        Assert.Equal(new Vector3(1, 2, 0), box.transform.position);
    }

    [Fact]
    public void AlphaKletkaSnapsToTheSixtyFourGrid()
    {
        var cell = At(130, 70, 5);
        Fsm(new GameObject("Game"), new Monster_Pryatki_ChangePosForAlphaKletka { Kletka = cell });
        UnityHost.Step();
        // 130 and 70 land on 128 and 64, which are 2×64 and 1×64. z stays 5.
        Assert.Equal(new Vector3(128, 64, 5), cell.transform.position);
    }
}
