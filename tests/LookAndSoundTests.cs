/// <summary>
/// Runs three presentation actions on fresh objects and checks what they leave after stepped
/// frames. The first gives one renderer a new shader. The second pulses an outline and a scale. The
/// third fades a sound in while a watched object moves and out once it stops.
/// </summary>
public class LookAndSoundTests : EngineTest
{
    [Fact]
    public void SetShaderChangesOnlyTheOwnersMaterial()
    {
        var shared = new Material(Shader.Find("Old"));
        var a = new GameObject("A"); a.AddComponent<MeshRenderer>().sharedMaterial = shared;
        var b = new GameObject("B"); b.AddComponent<MeshRenderer>().sharedMaterial = shared;
        Fsm(a, new SetShaderAction { shaderName = "Custom/OutlineShader" });
        UnityHost.Step();
        Assert.Equal("Custom/OutlineShader", a.GetComponent<Renderer>().material.shader.name);
        // Both renderers began on one shared material, so b still reading Old shows the action
        // gave its owner a separate material instead of changing the shared one.
        Assert.Equal("Old", b.GetComponent<Renderer>().sharedMaterial.shader.name);
    }

    [Fact]
    public void OutlineAnimashkaPulsesOutlineAndScale()
    {
        var mat = new Material(Shader.Find("Outline"));
        var num = new GameObject("Num");
        // Speed is π/4 divided by the 0.1 s step, so one step advances the phase by π/4, where the
        // test expects sizeMax, strMax and scaleMax to be reached.
        Fsm(new GameObject("G"), new OutlineAnimashka { num = num, material = mat, sizeMin = 1, sizeMax = 3, strMin = 0, strMax = 1, scaleMin = 1, scaleMax = 2, speed = Mathf.PI / 4 / 0.1f });
        UnityHost.Step(0.1f);
        Near(3, mat.GetFloat("_OutlineSize"));
        Near(1, mat.GetFloat("_OutlineStrength"));
        Near(new Vector3(2, 2, 2), num.transform.localScale);
    }

    [Fact]
    public void RollingPlayFadesWithTheScrollersMovement()
    {
        var bobr = new GameObject("Bobr");
        var owner = new GameObject("Rolling");
        var source = owner.AddComponent<AudioSource>();
        source.clip = AudioClip.Create("roll", 80000, 1, 8000, false);
        source.volume = 0;
        Fsm(owner, new RollingPlay { bobruysk = bobr, maxVol = 1, speedUp = 1, speedDown = 0.5f });
        UnityHost.Step(0.1f);
        for (int i = 1; i <= 3; i++) { bobr.transform.position = new Vector3(i, 0, 0); UnityHost.Step(0.1f); }
        Assert.True(source.isPlaying);
        // Three moving steps at speedUp 1 each raise the volume by 1 × 0.1, taking it from 0 to
        // 0.3.
        Near(0.3f, source.volume);
        UnityHost.Steps(2, 0.1f);
        // Two still steps at speedDown 0.5 take 0.05 each, so 0.3 falls to 0.2.
        Near(0.2f, source.volume);
    }
}
