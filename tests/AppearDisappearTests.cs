/// <summary>
/// Checks Appear_Disappear with a 0.5 s delay and a one-second fade: after 1.1 s in 0.1 s steps,
/// alpha is near 0.5. By 1.7 s, appearing reaches alpha 1 and removes only the component, while
/// disappearing, here on _TintColor, destroys the whole object.
/// </summary>
public class AppearDisappearTests : EngineTest
{
    static (GameObject, Appear_Disappear) Make(bool appear)
    {
        var go = new GameObject("Fade");
        go.AddComponent<MeshRenderer>();
        var fade = go.AddComponent<Appear_Disappear>();
        fade.appear = appear; fade.delay = 0.5f; fade.time = 1;
        return (go, fade);
    }

    [Fact]
    public void AppearFadesInAfterTheDelayThenRemovesItself()
    {
        var (go, fade) = Make(true);
        UnityHost.Steps(11, 0.1f);
        Near(0.5f, go.GetComponent<Renderer>().material.color.a, 0.01f);
        UnityHost.Steps(6, 0.1f);
        Assert.Equal(1f, go.GetComponent<Renderer>().material.color.a);
        Assert.True(fade == null);
        Assert.True(go != null);
    }

    [Fact]
    public void DisappearFadesTheNamedColourAndRemovesItsObject()
    {
        var (go, fade) = Make(false);
        fade.colorPropName = "_TintColor";
        UnityHost.Steps(11, 0.1f);
        Near(0.5f, go.GetComponent<Renderer>().material.GetColor("_TintColor").a, 0.01f);
        UnityHost.Steps(6, 0.1f);
        Assert.True(go == null);
    }
}
