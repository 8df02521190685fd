/// <summary>
/// Builds a falling-object scene with an orthographic camera of size 384 on a 1024×768 screen and
/// lets copies of Source's children fall under Fall_ROOT. It then catches two falling objects with
/// presses and drags them sideways. It checks that the first stays where it was dropped while the
/// second is being dragged.
/// </summary>
public class MonstrGamesTests : EngineTest
{
    [Fact]
    public void ObjectsFallAndAPressLiftsOneToBeDraggedTheLastCaughtFirst()
    {
        var cam = MakeCamera(384, 1024, 768);
        var fall = new GameObject("Fall_ROOT");
        fall.transform.position = new Vector3(0, 300, 0);
        var tap = new GameObject("Tap_ROOT");
        new GameObject("TheEnd_ROOT");
        var source = new GameObject("Source");
        source.SetActive(false);
        // Source is inactive, so its four scaled renderer children serve only as templates for
        // what appears under Fall_ROOT.
        for (int i = 0; i < 4; i++) { var o = Child(source, "Obj" + i); o.AddComponent<MeshRenderer>(); o.transform.localScale = new Vector3(100, 100, 1); }
        var game = new GameObject("Game").AddComponent<MonstrGames>();
        game.RootSource = source;
        game.Pers = new GameObject("Pers");
        game.Pers.AddComponent<Animation>().AddClip(new AnimationClip { length = 1 }, "Tap1");
        game.PersHEAD = new GameObject("PersHEAD");
        game.PersHEAD.AddComponent<Animation>();
        game.TapClips = new[] { "Tap1", "HEAD_Tap" };
        UnityHost.Steps(60);
        Assert.InRange(fall.transform.childCount, 1, 5);
        Assert.All(fall.GetComponentsInChildren<Renderer>(), r => Assert.True(r.transform.position.y < 300));
        // Steps up to 300 frames until some falling object is inside the middle band of the view,
        // and returns null if none gets there.
        Transform Falling()
        {
            for (int i = 0; i < 300; i++)
            {
                UnityHost.Step();
                var found = fall.transform.Cast<Transform>().FirstOrDefault(t => Mathf.Abs(t.position.x) < 400 && t.position.y < 200 && t.position.y > -200);
                if (found != null) return found;
            }
            return null;
        }
        void CatchAndDrag(Transform caught, float toX)
        {
            // The press lands 8 world units below the object's centre, and one frame later the
            // object must have moved from Fall_ROOT to Tap_ROOT.
            UnityHost.SetMouse(cam.WorldToScreenPoint(caught.position + new Vector3(0, -8, 0)), true);
            UnityHost.Step();
            Assert.Same(tap.transform, caught.parent);
            UnityHost.SetMouse(new Vector2(toX, 100), true);
            UnityHost.Step();
            // While the button is held, the object's x follows the pointer's screen x turned into
            // world space.
            Near(cam.ScreenToWorldPoint(new Vector3(toX, 100, 0)).x, caught.position.x);
            UnityHost.SetMouse(new Vector2(toX, 100), false);
            UnityHost.Step();
        }
        var first = Falling();
        CatchAndDrag(first, 100);
        CatchAndDrag(Falling(), 900);
        // The second catch and drag moved only the second object, so the first keeps the x it was
        // released at.
        Near(cam.ScreenToWorldPoint(new Vector3(100, 100, 0)).x, first.position.x);
        UnityHost.Steps(600);
        // With size 384 the camera's lower edge is y = −384. After 600 more frames, each renderer
        // still under Fall_ROOT must have its top above that edge.
        Assert.All(fall.GetComponentsInChildren<Renderer>(), r => Assert.True(r.bounds.max.y > -384));
    }
}
