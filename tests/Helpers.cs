// Shared test helpers: a fresh engine per test, a main camera, and an FSM built around one action.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
    protected EngineTest()
    {
        UnityHost.Reset();
        Messenger.eventTable.Clear();
        SysUtilsProxy.InstalledApps.Clear();
        SysUtilsProxy.OpenedApps.Clear();
        OneSignal.Reset();
        ScenarioPlayer.global_vars.Clear();
    }

    /// <summary>An orthographic main camera at (0,0,-10) looking along +z.</summary>
    protected static Camera MakeCamera(float size = 5, int width = 800, int height = 500)
    {
        UnityHost.SetScreen(width, height);
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        go.transform.position = new Vector3(0, 0, -10);
        var cam = go.AddComponent<Camera>();
        cam.orthographicSize = size;
        return cam;
    }

    /// <summary>An FSM whose "Start" state holds the action; each named event leads to a state of that name.</summary>
    protected static PlayMakerFSM Fsm(GameObject owner, FsmStateAction action, params string[] events)
    {
        var fsm = owner.AddComponent<PlayMakerFSM>();
        var start = fsm.Fsm.AddState("Start", action);
        foreach (var e in events.Append("FINISHED")) { start.AddTransition(e, e); if (!fsm.Fsm.States.Any(s => s.Name == e)) fsm.Fsm.AddState(e); }
        return fsm;
    }

    protected static GameObject Child(GameObject parent, string name, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    protected static void Near(float expected, float actual, float eps = 1e-3f) => Assert.InRange(actual, expected - eps, expected + eps);
    protected static void Near(Vector3 expected, Vector3 actual, float eps = 1e-3f)
    {
        Near(expected.x, actual.x, eps); Near(expected.y, actual.y, eps); Near(expected.z, actual.z, eps);
    }
}

public static class TestFiles
{
    /// <summary>A resources folder of its own holding silent WAV files of the given lengths (paths without extension).</summary>
    public static string Resources(params (string path, float seconds)[] sounds)
    {
        var dir = Path.Combine(Path.GetTempPath(), "res" + System.Guid.NewGuid().ToString("N"));
        foreach (var (path, seconds) in sounds)
        {
            var file = Path.Combine(dir, path + ".wav");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            int data = (int)(seconds * 8000);
            using var w = new BinaryWriter(File.Create(file));
            w.Write("RIFF"u8); w.Write(36 + data); w.Write("WAVEfmt "u8); w.Write(16); w.Write((short)1); w.Write((short)1);
            w.Write(8000); w.Write(8000); w.Write((short)1); w.Write((short)8); w.Write("data"u8); w.Write(data); w.Write(new byte[data]);
        }
        return UnityHost.ResourcesFolder = dir;
    }
}
