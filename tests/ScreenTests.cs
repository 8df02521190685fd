/// <summary>
/// Checks one action that reads the main camera's size and another that sets screen orientation
/// from the screen's shape.
/// </summary>
public class ScreenTests : EngineTest
{
    [Fact]
    public void MainCameraParamGivesTheHalfExtents()
    {
        MakeCamera(5, 800, 500);
        var a = new GetMainCameraParam();
        Fsm(new GameObject("G"), a);
        UnityHost.Step();
        // Orthographic size 5 on 800×500 gives aspect 1.6, half height 5 and half width 5 × 1.6 =
        // 8.
        Near(8, a.XSize.Value); Near(5, a.YSize.Value); Near(1.6f, a.aspect.Value);
        Assert.Equal(new Vector3(0, 0, -10), a.Pos.Value);
    }

    [Fact]
    public void OrientationFollowsTheFoldedAspect()
    {
        MakeCamera(5, 500, 800);
        var first = new SetOrientationAction { first = true };
        Fsm(new GameObject("G"), first);
        UnityHost.Step();
        Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
        // A 500×800 screen is taller than wide, so the first call locks Portrait and sets iphone.
        Assert.True(first.iphone.Value);

        UnityHost.SetScreen(1024, 768);
        Fsm(new GameObject("G2"), new SetOrientationAction { first = false });
        UnityHost.Step();
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        Assert.True(Screen.autorotateToLandscapeLeft && Screen.autorotateToLandscapeRight);
        // At 1024×768, a later call allows autorotation between the two landscape sides only.
        Assert.False(Screen.autorotateToPortrait || Screen.autorotateToPortraitUpsideDown);
    }
}
