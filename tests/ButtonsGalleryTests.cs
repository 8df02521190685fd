/*
 * Drives the clickable widgets through a 384-dpi 1024x768 camera: the app-link button behind its
 * parental gate, pack selection, the mini gallery that makes items current and starts games, and
 * the logo screen that loads a scene. Clicks project an object's position to the screen, then
 * press and release over two steps so widgets see a full tap. Mini tests build the GUI children, a
 * GameController-tagged runner and disabled sources that are shown once a game starts.
 */
using Beldero.Utils;

public class ButtonsGalleryTests : EngineTest
{
    Camera cam;
    /// <summary>
    /// isRunningItem is static, so it is reset for each test.
    /// </summary>
    public ButtonsGalleryTests() { cam = MakeCamera(384, 1024, 768); MiniGalleryController.isRunningItem = false; }

    void Click(GameObject go)
    {
        var p = cam.WorldToScreenPoint(go.transform.position);
        UnityHost.SetMouse(p, true); UnityHost.Step();
        UnityHost.SetMouse(p, false); UnityHost.Step();
    }

    static GameObject Clickable(string name, float x)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, 0, 0);
        go.transform.localScale = new Vector3(100, 100, 1);
        go.AddComponent<BoxCollider>();
        go.AddComponent<MeshRenderer>();
        return go;
    }

    [Fact]
    public void OpenAppLinkButtonShowsTheLinkAndOpensItBehindTheGate()
    {
        var s = AppSettings.instance;
        s.appDomain["pack"] = new AppSettings.AppDomainSettings { appLinks = new() { [MageAppType.Full] = new AppSettings.AppLinkSettings { appId = "com.pack" } } };
        var go = Clickable("Link", 0);
        // Fields are set while the object is inactive so the button has them when it activates; it
        // starts showing the store link.
        go.SetActive(false);
        var button = go.AddComponent<OpenAppLinkButton>();
        button.appKey = "pack"; button.localAppLink = new GameObject("Local"); button.storeAppLink = new GameObject("Store");
        go.SetActive(true);
        UnityHost.Step();
        Assert.True(button.storeAppLink.activeSelf && !button.localAppLink.activeSelf);
        Messenger.Broadcast("mg_adChangeStateAppLink", "pack", true);
        Assert.True(button.localAppLink.activeSelf);
        // With widgets locked, a click opens no gate; unlocked, it opens one, and the store page
        // waits for the right sum.
        AppState.instance.lockWidgets = true;
        Click(go);
        Assert.Null(Object.FindObjectOfType<ParentalGateView>());
        AppState.instance.lockWidgets = false;
        Click(go);
        var gate = Object.FindObjectOfType<ParentalGateView>();
        Assert.Empty(UnityHost.OpenedUrls);
        gate.Answer(gate.first + gate.second);
        Assert.Equal(new[] { "market://details?id=com.pack" }, UnityHost.OpenedUrls);
        SysUtilsProxy.InstalledApps.Add("com.pack");
        // An installed app launches on click with no gate answered, and no touch is left counted.
        Click(go);
        Assert.Equal(new[] { "com.pack" }, SysUtilsProxy.OpenedApps);
        Assert.Equal(0, ButtonWidget.countTouchInProcess);
    }

    [Fact]
    public void MiniPackSelectSelectsOnClickAndOnRequest()
    {
        var packs = new[] { Clickable("Pack0", -200), Clickable("Pack1", 200) };
        for (int i = 0; i < 2; i++) { Child(packs[i], "Icon"); packs[i].AddComponent<MiniPackSelect>().packIndex = i; }
        var clicks = new List<int>();
        Messenger.AddListener<int, int>("MiniOnClickPack", (p, _) => clicks.Add(p));
        UnityHost.Step();
        // Clicking pack 0 sends its index, hides its renderer and scales its icon to 1.2;
        // selecting pack 1 by message restores pack 0 and hides pack 1.
        Click(packs[0]);
        Assert.Equal(new[] { 0 }, clicks);
        Assert.False(packs[0].GetComponent<Renderer>().enabled);
        Assert.Equal(new Vector3(1.2f, 1.2f, 1), packs[0].transform.GetChild(0).localScale);
        Messenger.Broadcast("MiniOnSelectPack", 1);
        Assert.True(packs[0].GetComponent<Renderer>().enabled);
        Assert.Equal(Vector3.one, packs[0].transform.GetChild(0).localScale);
        Assert.False(packs[1].GetComponent<Renderer>().enabled);
    }

    [Fact]
    public void AMiniGameStartsBehindAFadeAndTheGalleryGoes()
    {
        var gui = new GameObject("GUI");
        Child(gui, "CPAppBanner");
        var parts = new[] { "AnimDrawGUI_New", "ChooseScriptMini", "ContourAnalyzisSettings" }.Select(n => { var c = Child(gui, n); c.SetActive(false); return c; }).ToArray();
        var gallery = Child(cam.gameObject, "gallery");
        Child(cam.gameObject, "mainUIView");
        ScenarioUtils.PlaySound(AudioClip.Create("music", 800000, 1, 8000, false));
        new GameObject("Runner") { tag = "GameController" }.AddComponent<MiniGameRunner>();
        var source = new GameObject("Source");
        source.SetActive(false);
        var game = Child(source, "Game");
        game.AddComponent<ScenarioPlayer>();
        source.AddComponent<MiniItemController>();
        var item = Child(gallery, "Item");
        Child(item, "Item_ACT").AddComponent<ScenarioPlayer>();
        Child(item, "Preview");
        item.AddComponent<MiniItemController>().source = source;
        UnityHost.Step();
        // Activating an item puts an active object into its sandBox; starting it marks a game as
        // running and stops the source's controller.
        Messenger.Broadcast("MiniOnActiveItem", item);
        Assert.True(item.FindChild("sandBox").transform.GetChild(0).gameObject.activeSelf);
        Messenger.Broadcast("MiniOnStartGame", item);
        Assert.True(MiniGalleryController.isRunningItem);
        Assert.True(source.GetComponent<MiniItemController>() == null || !source.GetComponent<MiniItemController>().enabled);
        // By 190 steps the gallery, main UI view, banner and music are gone. 20 more end the
        // running flag and show the source game and the first two GUI parts, while
        // ContourAnalyzisSettings waits 180 further steps.
        UnityHost.Steps(190);
        Assert.True(gallery == null && cam.gameObject.FindChild("mainUIView") == null && gui.FindChild("CPAppBanner") == null);
        Assert.Null(cam.gameObject.FindChild("Audio:music"));
        UnityHost.Steps(20);
        Assert.False(MiniGalleryController.isRunningItem);
        Assert.True(parts[0].activeSelf && parts[1].activeSelf && source.activeSelf && game.activeSelf);
        Assert.False(parts[2].activeSelf);
        UnityHost.Steps(180);
        Assert.True(parts[2].activeSelf);
    }

    [Fact]
    public void TheGalleryMakesATappedItemCurrentStartsItOnTheNextTapAndSwitchesPacks()
    {
        var gui = new GameObject("GUI");
        foreach (var n in new[] { "AnimDrawGUI_New", "ChooseScriptMini", "ContourAnalyzisSettings" }) Child(gui, n).SetActive(false);
        new GameObject("Runner") { tag = "GameController" }.AddComponent<MiniGameRunner>();
        var gallery = Child(cam.gameObject, "gallery", 0, 0, 10);
        var items = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            var source = new GameObject("Source" + i);
            source.SetActive(false);
            Child(source, "Game").AddComponent<ScenarioPlayer>();
            source.AddComponent<MiniItemController>();
            // Items alternate between x -150 and 150, and packIndex is i / 2, so items 0-1 belong
            // to pack 0 and items 2-3 to pack 1.
            items[i] = Clickable("Item" + i, i % 2 * 300 - 150);
            items[i].transform.parent = gallery.transform;
            Child(items[i], "Item_ACT").AddComponent<ScenarioPlayer>();
            Child(items[i], "Preview");
            var item = items[i].AddComponent<MiniItemController>();
            (item.source, item.packIndex) = (source, i / 2);
        }
        var packs = new[] { Clickable("Pack0", -200), Clickable("Pack1", 200) };
        // Packs sit 300 units lower so their clicks do not hit items.
        for (int i = 0; i < 2; i++) { packs[i].transform.position += new Vector3(0, -300, 0); Child(packs[i], "Icon"); packs[i].AddComponent<MiniPackSelect>().packIndex = i; }
        gallery.AddComponent<MiniGalleryController>();
        // After two steps pack 0 is selected and pack 1's items are hidden.
        UnityHost.Steps(2);
        Assert.False(packs[0].GetComponent<Renderer>().enabled);
        Assert.False(items[2].GetComponent<Renderer>().enabled);
        // A first tap only makes an item current, placing one object in its sandBox.
        Click(items[1]);
        Assert.Equal(1, items[1].FindChild("sandBox").transform.childCount);
        Assert.False(MiniGalleryController.isRunningItem);
        // Switching packs shows pack 1's items and makes item 2 current, so one tap starts it;
        // taps on other items while it runs are ignored.
        Click(packs[1]);
        Assert.True(items[2].GetComponent<Renderer>().enabled && !items[1].GetComponent<Renderer>().enabled);
        Assert.Equal(1, items[2].FindChild("sandBox").transform.childCount);
        var game = items[2].GetComponent<MiniItemController>().source;
        Click(items[2]);
        Assert.True(MiniGalleryController.isRunningItem);
        Click(items[3]);
        Assert.Equal(0, items[3].FindChild("sandBox").transform.childCount);
        UnityHost.Steps(210);
        Assert.True(gallery == null && game.activeSelf && gui.FindChild("ChooseScriptMini").activeSelf);
    }

    /// <summary>
    /// Counts loads of the scene registered by LogoScene.
    /// </summary>
    int loads;

    /// <summary>
    /// Registers scene 1, then builds a logo with a tap handler, an animation clip of the given
    /// length, a scenario player and a fader.
    /// </summary>
    void LogoScene(float scenarioLength)
    {
        UnityHost.AddScene(1, () => loads++);
        var logo = Clickable("Logo", 0);
        logo.AddComponent<LogoTap>();
        var anim = logo.AddComponent<Animation>();
        anim.AddClip(new AnimationClip { length = scenarioLength }, "logo");
        logo.AddComponent<ScenarioPlayer>();
        new GameObject("Fader").AddComponent<SceneFader>();
        UnityHost.Step();
    }

    [Fact]
    public void ALogoClickFadesOutAndLoadsTheLastSceneOnce()
    {
        LogoScene(5);
        // Two clicks still give one load of scene 1, and the logo is gone once the scene loads.
        Click(GameObject.Find("Logo"));
        Click(GameObject.Find("Logo"));
        UnityHost.Steps(40);
        Assert.Equal((1, 1), (UnityHost.ActiveScene, loads));
        Assert.Null(GameObject.Find("Logo"));
    }

    [Fact]
    public void TheLogoScenarioEndLoadsTheLastScene()
    {
        LogoScene(0.5f);
        // With a 0.5 s clip no scene is active after 30 steps; scene 1 loads within the next 40.
        UnityHost.Steps(30);
        Assert.Equal(-1, UnityHost.ActiveScene);
        UnityHost.Steps(40);
        Assert.Equal(1, UnityHost.ActiveScene);
    }
}
