// The host's part that Unity plays: builds the game's two scenes in code, starts the first and feeds it the mouse.
using Beldero.Utils;
using UnityEngine;
using Console = System.Console;

const int MainScene = 1;
// BuildMainScreen fills these when scene 1 is built; they stay null until then.
MonstersScrollController carousel = null;
GameObject tapRight = null;
PlayMakerFSM monsters = null;

UnityHost.Reset();
UnityHost.SetScreen(1024, 768);
UnityHost.AddScene(0, BuildLogo);
UnityHost.AddScene(MainScene, BuildMainScreen);
Messenger.AddListener(ScenarioStages.Stage_End.EventName, () => Console.WriteLine($"logo scenario ended at {Time.time:F2} s"));

UnityHost.LoadScene(0);
Console.WriteLine("scene 0 loaded: logo");
// Steps at most 600 frames and stops as soon as the main screen is active.
for (int frame = 0; frame < 600 && UnityHost.ActiveScene != MainScene; frame++) UnityHost.Step();
if (UnityHost.ActiveScene != MainScene) return Fail("the main screen did not load");
Console.WriteLine($"scene {MainScene} loaded: main screen at {Time.time:F2} s");

UnityHost.Step();
Console.WriteLine($"carousel at x = {carousel.transform.localPosition.x}");
var point = Camera.main.WorldToScreenPoint(tapRight.transform.position);
Console.WriteLine("click on the right tap object");
// The button is down for one stepped frame and up from the next: one press and one release on the
// same point.
UnityHost.SetMouse(point, true);
UnityHost.Step();
UnityHost.SetMouse(point, false);
string state = monsters.ActiveStateName;
float x = float.NaN;
// Runs until the carousel's x stays the same for 10 steps in a row, or until 600 frames. x starts
// as NaN, which equals nothing, so the count starts at 0.
for (int still = 0, frame = 0; still < 10 && frame < 600; frame++)
{
    UnityHost.Step();
    if (monsters.ActiveStateName != state) { state = monsters.ActiveStateName; Console.WriteLine($"monsters FSM received {state}"); }
    still = carousel.transform.localPosition.x == x ? still + 1 : 0;
    x = carousel.transform.localPosition.x;
}
Console.WriteLine($"carousel at rest at x = {x}");
// Exits 0 only when the carousel rests at the expected x and the FSM's last state is MoveItems1.
// Otherwise Fail prints the reason and returns 1.
return x == 94640 && state == "MoveItems1" ? 0 : Fail("the carousel did not move one item right");

static int Fail(string why) { Console.WriteLine("failed: " + why); return 1; }

static Camera MakeCamera()
{
    var go = new GameObject("Main Camera") { tag = "MainCamera" };
    go.transform.position = new Vector3(0, 0, -10);
    var cam = go.AddComponent<Camera>();
    cam.orthographicSize = 384;
    return cam;
}

static GameObject Box(string name, float x, float size)
{
    var go = new GameObject(name);
    go.transform.position = new Vector3(x, 0, 0);
    go.transform.localScale = new Vector3(size, size, 10);
    go.AddComponent<BoxCollider>();
    return go;
}

static void BuildLogo()
{
    MakeCamera();
    var logo = Box("Logo", 0, 300);
    logo.AddComponent<LogoTap>();
    // When the logo's Animation is no longer playing, ScenarioPlayer broadcasts Stage_End once,
    // and the listener added at startup prints it.
    logo.AddComponent<Animation>().AddClip(new AnimationClip { length = 1 }, "logo");
    logo.AddComponent<ScenarioPlayer>();
    new GameObject("SceneFader").AddComponent<SceneFader>();
}

void BuildMainScreen()
{
    MakeCamera();
    new GameObject("App").AddComponent<AppSettingsHolder>();
    var links = AppDomainController.instance;
    carousel = new GameObject("Monsters").AddComponent<MonstersScrollController>();
    tapRight = Box("TapRight", 400, 200);
    carousel.tapObjects = new MonstersScrollController.TapData { tapLeft = Box("TapLeft", -400, 200), tapCenter = Box("TapCenter", 0, 200), tapRight = tapRight };
    monsters = new GameObject("MonstersFSM").AddComponent<PlayMakerFSM>();
    var idle = monsters.Fsm.AddState("Idle");
    // Idle gets a transition on each event to a state of the same name, so ActiveStateName shows
    // which event arrived.
    foreach (var e in new[] { "MoveItems1", "MoveItems-1", "UI_CHOOSE_ACTIVE_PERS" }) { idle.AddTransition(e, e); monsters.Fsm.AddState(e); }
}
