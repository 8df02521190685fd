/// <summary>
/// Checks the number-dragging actions against a main camera where screen (400,250) is the world
/// origin and 50 pixels make one unit. Drag builds the owner at (1,1,5) and a Vedro bucket at
/// (3,2,0) with an Idle-to-Timer FSM, holds the mouse down at the centre and returns an FSM that
/// ends on Arrived or Up. cameraObj and Vedro are set after Drag, because the camera is only made
/// inside it, and before the first step runs the action.
/// </summary>
public class DraggingTests : EngineTest
{
    GameObject owner, vedro, cam;

    PlayMakerFSM Drag(FsmStateAction action)
    {
        cam = MakeCamera().gameObject;
        owner = new GameObject("Num");
        owner.transform.position = new Vector3(1, 1, 5);
        vedro = new GameObject("Vedro");
        vedro.transform.position = new Vector3(3, 2, 0);
        var timer = vedro.AddComponent<PlayMakerFSM>();
        timer.Fsm.AddState("Idle").AddTransition("UpdateTimer", "Timer");
        timer.Fsm.AddState("Timer");
        UnityHost.SetMouse(new Vector2(400, 250), true);
        return Fsm(owner, action, "Arrived", "Up");
    }

    static FollowMouse_Number Mouse() => new FollowMouse_Number
    {
        DistanceToCamera = 10, CheckedDistanceToVedro = 0.5f,
        ArrivedEvent = new FsmEvent("Arrived"), CustomMouseUpEvent = new FsmEvent("Up")
    };

    [Fact]
    public void FollowMouseKeepsTheGrabOffsetAndArrivesAtTheBucket()
    {
        var action = Mouse();
        var fsm = Drag(action);
        action.cameraObj = cam; action.Vedro = vedro;
        UnityHost.Step();
        // The grab keeps the (1,1) offset from the mouse and puts the owner at z 0, ten units from
        // the camera.
        Near(new Vector3(1, 1, 0), owner.transform.position);
        // Moving 100 pixels right and 50 up is (+2,+1) in world, landing on the bucket within 0.5,
        // so Arrived is sent and the bucket's FSM gets UpdateTimer.
        UnityHost.SetMouse(new Vector2(500, 300), true);
        UnityHost.Step();
        Near(new Vector3(3, 2, 0), owner.transform.position);
        Assert.Equal("Arrived", fsm.ActiveStateName);
        Assert.Equal("Timer", vedro.GetComponent<PlayMakerFSM>().ActiveStateName);
    }

    [Fact]
    public void FollowMouseReleaseEndsTheDragAndRestoresDepth()
    {
        var action = Mouse();
        action.needToReturnByZ = true;
        var fsm = Drag(action);
        action.cameraObj = cam;
        // An action with no camera still reports the release.
        var noCamera = Fsm(new GameObject("NoCamera"), Mouse(), "Up");
        UnityHost.Steps(2);
        UnityHost.SetMouse(new Vector2(400, 250), false);
        UnityHost.Step();
        Assert.Equal("Up", fsm.ActiveStateName);
        Assert.Equal("Up", noCamera.ActiveStateName);
        // needToReturnByZ brings z back to its starting 5.
        Near(new Vector3(1, 1, 5), owner.transform.position);
    }

    [Fact]
    public void FollowMouseTurnsUprightThenSnaps()
    {
        var action = Mouse();
        action.needRotateToZero = true;
        Drag(action);
        action.cameraObj = cam;
        owner.transform.rotation = Quaternion.Euler(0, 0, 25);
        // One 0.1 s step turns 25 degrees down to 15; within three more the rotation snaps to
        // upright and the flag is cleared.
        UnityHost.Step(0.1f);
        Near(15, owner.transform.eulerAngles.z, 0.01f);
        UnityHost.Steps(3, 0.1f);
        Assert.Equal(Quaternion.identity, owner.transform.rotation);
        Assert.False(action.needRotateToZero.Value);
    }

    [Fact]
    public void FollowTouchFollowsItsScreenPointUntilRelease()
    {
        var action = new FollowTouch_Number { posTouch = new Vector3(400, 250, 10), CustomMouseUpEvent = new FsmEvent("Up") };
        var fsm = Drag(action);
        action.cameraObj = cam;
        var noCamera = Fsm(new GameObject("NoCamera"), new FollowTouch_Number { CustomMouseUpEvent = new FsmEvent("Up") }, "Up");
        UnityHost.Step();
        // The touch point moves (+2,+1) in world and the owner follows from (1,1) to (3,2);
        // releasing the real mouse ends the drag.
        action.posTouch.Value = new Vector3(500, 300, 10);
        UnityHost.Step();
        Near(new Vector3(3, 2, 10), owner.transform.position);
        UnityHost.SetMouse(new Vector2(400, 250), false);
        UnityHost.Step();
        Assert.Equal("Up", fsm.ActiveStateName);
        Assert.Equal("Up", noCamera.ActiveStateName);
    }
}
