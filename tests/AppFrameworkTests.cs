/*
 * Covers the app-level services on the engine test host: settings defaults, installed-app tracking
 * and link opening, the push relay and its shutdown, the language and full/lite FSM actions, the
 * monster pause listener, particle resizing and the parental gate. Most tests first configure the
 * shared AppSettings.instance, then read a controller's instance to start it and advance time with
 * UnityHost.Steps. Results are read from the fake SysUtilsProxy and UnityHost lists and from
 * Messenger listeners. Timings are bracketed: 69 steps of 0.1 s and then 3 more straddle the
 * seven-second mark.
 */
using System.Collections.Generic;

public class AppFrameworkTests : EngineTest
{
    /// <summary>
    /// Mutates and returns the shared singleton: it sets the build type, then groups the tuples by
    /// key, so each key gets one AppDomainSettings mapping app type to id. A repeated type under
    /// one key makes ToDictionary throw, and an existing key is replaced.
    /// </summary>
    static AppSettings Settings(MageAppType build, params (string key, MageAppType type, string appId)[] links)
    {
        var s = AppSettings.instance;
        s.appInfo.activeAppType = build;
        foreach (var g in links.GroupBy(l => l.key))
            s.appDomain[g.Key] = new AppSettings.AppDomainSettings { appLinks = g.ToDictionary(l => l.type, l => new AppSettings.AppLinkSettings { appId = l.appId }) };
        return s;
    }

    [Fact]
    public void SettingsFallBackToFreshInstancesNamedForThePlatform()
    {
        // With no settings asset the singleton is a fresh default whose name is built for Android,
        // and the holder component exposes that same object.
        Assert.Equal("AppSettings_Android_Default", AppSettings.assetFullName);
        var s = AppSettings.instance;
        Assert.Same(s, new GameObject("Holder").AddComponent<AppSettingsHolder>().appSettings);
        Assert.Equal(MageAppType.Full, s.appInfo.activeAppType);
        Assert.NotNull(s.Effect.fading);
        Assert.True(s.usingInputMT);
        Assert.Equal("market://details?id=com.examplestudio.dummy", s.appInfo.GetUriInStore());
        Assert.True(s.appInfo.IsCurrentAppProduct("dummy"));
    }

    [Fact]
    public void AppLinksAreCheckedOnWakeAndChangesBroadcastAfterSevenSeconds()
    {
        Settings(MageAppType.Full, ("pack", MageAppType.Full, "com.pack.full"), ("pack", MageAppType.Lite, "com.pack.lite"));
        SysUtilsProxy.InstalledApps.Add("com.pack.lite");
        var changes = new List<(string, bool)>();
        Messenger.AddListener<string, bool>("mg_adChangeStateAppLink", (k, v) => changes.Add((k, v)));
        var links = AppDomainController.instance;
        // Reading the instance runs the wake check, so the lite id already counts as installed;
        // clearing the list afterwards is seen only by the later recheck.
        Assert.True(links.AppIsInstalled("pack"));
        SysUtilsProxy.InstalledApps.Clear();
        // 6.9 s pass quietly; the next 0.3 s crosses seven seconds and the recheck reports pack as
        // gone.
        UnityHost.Steps(69, 0.1f);
        Assert.Empty(changes);
        UnityHost.Steps(3, 0.1f);
        Assert.Equal(new[] { ("pack", false) }, changes);
    }

    [Fact]
    public void AResumeRefreshesAfterThreeSecondsAndAnUnchangedLinkStaysQuiet()
    {
        Settings(MageAppType.Full, ("pack", MageAppType.Lite, "com.pack.lite"));
        var changes = new List<(string, bool)>();
        Messenger.AddListener<string, bool>("mg_adChangeStateAppLink", (k, v) => changes.Add((k, v)));
        // Nothing is installed at wake, so the seven-second check finds no change and stays
        // silent; only the install after the resume, seen about three seconds later, yields the
        // single true event.
        Assert.False(AppDomainController.instance.AppIsInstalled("pack"));
        UnityHost.Steps(80, 0.1f);
        UnityHost.Pause(false);
        SysUtilsProxy.InstalledApps.Add("com.pack.lite");
        UnityHost.Steps(31, 0.1f);
        Assert.Equal(new[] { ("pack", true) }, changes);
    }

    [Fact]
    public void GoAppLinkOpensTheInstalledAppOrElseTheStorePage()
    {
        Settings(MageAppType.Full, ("pack", MageAppType.Full, "com.pack.full"), ("pack", MageAppType.Lite, "com.pack.lite"),
            ("free", MageAppType.Freemium, "com.free"), ("free", MageAppType.Full, "com.free.full"));
        var links = AppDomainController.instance;
        // With nothing installed, the store page for the id matching the Full build opens; once
        // the lite app is installed, it is launched instead.
        Assert.True(links.GoAppLink("pack"));
        Assert.Equal("market://details?id=com.pack.full", UnityHost.OpenedUrls.Last());
        SysUtilsProxy.InstalledApps.Add("com.pack.lite");
        SysUtilsProxy.InstalledApps.Add("com.free.full");
        Assert.True(links.GoAppLink("pack"));
        Assert.Equal("com.pack.lite", SysUtilsProxy.OpenedApps.Last());
        // Although the Full id of free is installed, its Freemium store page still opens, and
        // AppIsInstalled with true as its second argument reports false.
        Assert.True(links.GoAppLink("free"));
        Assert.Equal("market://details?id=com.free", UnityHost.OpenedUrls.Last());
        Assert.False(links.AppIsInstalled("free", true));
        Assert.False(links.GoAppLink("") || links.GoAppLink("unknown"));
    }

    [Fact]
    public void ALiteBuildOpensTheLitePageAndSoDoesALiteOnlyLink()
    {
        Settings(MageAppType.Lite, ("pack", MageAppType.Full, "com.pack.full"), ("pack", MageAppType.Lite, "com.pack.lite"), ("lite", MageAppType.Lite, "com.lite"));
        // A Lite build picks a key's Lite entry, and a key with only a Lite entry opens that page
        // too.
        Assert.True(AppDomainController.instance.GoAppLink("pack"));
        Assert.Equal("market://details?id=com.pack.lite", UnityHost.OpenedUrls.Last());
        Assert.True(AppDomainController.instance.GoAppLink("lite"));
        Assert.Equal("market://details?id=com.lite", UnityHost.OpenedUrls.Last());
    }

    [Fact]
    public void PushNotificationsAreBroadcast()
    {
        var pns = AppSettings.instance.PNS;
        pns.enabled = true; pns.appId = "push-app";
        var got = new List<string>();
        Messenger.AddListener<string, Dictionary<string, object>, bool>(AppState.EventTypes.pnsNotification, (m, d, a) => got.Add(m + d["level"] + a));
        var push = AppPushController.instance;
        // One step lets the controller start with PNS enabled; the message, data and flag then
        // reach listeners unchanged, and the controller outlives eight seconds.
        UnityHost.Step();
        OneSignal.Deliver("hello", new Dictionary<string, object> { ["level"] = 3 }, true);
        Assert.Equal(new[] { "hello3True" }, got);
        UnityHost.Steps(80, 0.1f);
        Assert.True(push != null);
    }

    [Fact]
    public void WithoutPushTheControllerShutsDownAfterSevenSeconds()
    {
        var push = AppPushController.instance;
        // Without PNS the controller destroys itself between 6.9 and 7.2 s; a late delivery
        // afterwards must not throw.
        UnityHost.Steps(69, 0.1f);
        Assert.True(push != null);
        UnityHost.Steps(3, 0.1f);
        Assert.True(push == null);
        OneSignal.Deliver("late", null, false);
    }

    [Fact]
    public void LanguageIsStoredAndUnknownCodesReadAsEnglish()
    {
        var get = new GetCurrentLanguage();
        Fsm(new GameObject("Get"), get);
        UnityHost.Step();
        Assert.Equal("en", get.storeLanguage.Value);
        var fsm = new GameObject("Lang").AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("Set", new SetCurrentLanguage { language = "de" }).AddTransition("FINISHED", "Get");
        var got = new GetCurrentLanguage();
        fsm.Fsm.AddState("Get", got).AddTransition("FINISHED", "Jp");
        fsm.Fsm.AddState("Jp", new SetCurrentLanguage { language = "jp" }).AddTransition("FINISHED", "Again");
        var again = new GetCurrentLanguage();
        fsm.Fsm.AddState("Again", again);
        // All four states run in one step through their FINISHED transitions: de is read back as
        // set, while jp is stored but read back as en.
        UnityHost.Step();
        Assert.Equal("de", got.storeLanguage.Value);
        Assert.Equal("jp", AppState.instance.CurrentLangStr);
        Assert.Equal("en", again.storeLanguage.Value);
    }

    [Fact]
    public void FullLiteFlagIsTrueInAFullBuildOnly()
    {
        var full = new GetFullLiteFlag();
        Fsm(new GameObject("F"), full);
        UnityHost.Step();
        Assert.True(full.storeValue.Value);
        AppSettings.instance.appInfo.activeAppType = MageAppType.Lite;
        var lite = new GetFullLiteFlag();
        Fsm(new GameObject("L"), lite);
        UnityHost.Step();
        Assert.False(lite.storeValue.Value);
    }

    [Fact]
    public void PauseMainScreenTurnsMonsterVolumeOffAndOn()
    {
        var pause = new GameObject("Pause").AddComponent<MonstersPauseMainScreenObj>();
        var fsm = new GameObject("Monster").AddComponent<PlayMakerFSM>();
        fsm.Fsm.AddState("On").AddTransition("VolumeMonstersOff", "Off");
        fsm.Fsm.AddState("Off").AddTransition("VolumeMonstersOn", "On");
        // The monster FSM is not wired to the pause object, yet it switches state as the main
        // scenario is disabled and enabled.
        UnityHost.Step();
        Messenger.Broadcast("mg_uiEnableMainScenario", false);
        Assert.Equal("Off", fsm.ActiveStateName);
        Messenger.Broadcast("mg_uiEnableMainScenario", true);
        Assert.Equal("On", fsm.ActiveStateName);
        // Once the pause object is destroyed and a step runs, its listener is gone and the event
        // has no table entry.
        Object.Destroy(pause);
        UnityHost.Step();
        Assert.False(Messenger.eventTable.ContainsKey("mg_uiEnableMainScenario"));
    }

    static ParticleEmitter Particles(float dpi, int width, int height)
    {
        UnityHost.SetScreen(width, height, dpi);
        var go = new GameObject("Stars");
        go.SetActive(false);
        var resize = go.AddComponent<ParticelResize>();
        resize.resizeParam[MageAppAspectRatio.Aspect4x3] = new ParticelResize.ResizeParams { scaleSize = 2, isFullParam = true, offsetPosition = new Vector3(1, 0, 0) };
        var pe = go.GetComponent<ParticleEmitter>();
        pe.minSize = 1; pe.maxSize = 3;
        go.SetActive(true);
        return pe;
    }

    [Fact]
    public void ParticleResizeScalesForTheAspectOnDenseScreens()
    {
        // At 300 dpi and 1024x768 (4:3), sizes double from 1 and 3 to 2 and 6 and the offset
        // becomes the local position.
        var pe = Particles(300, 1024, 768);
        Assert.Equal((2f, 6f), (pe.minSize, pe.maxSize));
        Assert.Equal(new Vector3(1, 0, 0), pe.transform.localPosition);
        // 200 dpi at 4:3, and 2000x1000 (2:1, classed as AspectOthers), both leave sizes at 1 and
        // 3.
        var sparse = Particles(200, 1024, 768);
        var wide = Particles(300, 2000, 1000);
        Assert.Equal(MageAppAspectRatio.AspectOthers, AppState.instance.Aspect);
        Assert.Equal((1f, 3f), (sparse.minSize, sparse.maxSize));
        Assert.Equal((1f, 3f), (wide.minSize, wide.maxSize));
    }

    [Fact]
    public void ParentalGateLetsOnlyTheRightAnswerThrough()
    {
        var shown = new List<bool>();
        Messenger.AddListener<bool>("mg_uiEnableMainScenario", shown.Add);
        MonoBehaviour passed = null;
        // Each gate view broadcasts false on opening and true on closing, giving one false, true
        // pair per view.
        var gate = AppState.instance.parentalGateSvc.CreateUIView(v => passed = v);
        Assert.True(AppState.instance.IsShowUIView);
        gate.Answer(gate.first + gate.second + 1);
        Assert.Null(passed);
        Assert.False(AppState.instance.IsShowUIView);
        var second = AppState.instance.parentalGateSvc.CreateUIView(v => passed = v);
        // A right sum hands the view to the callback, while a wrong one closes it without calling
        // back; the view is destroyed on the next step.
        second.Answer(second.first + second.second);
        Assert.Same(second, passed);
        UnityHost.Step();
        Assert.True(second == null);
        Assert.Equal(new[] { false, true, false, true }, shown);
    }
}
