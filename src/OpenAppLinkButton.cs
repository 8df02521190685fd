/*
 * A button that opens the linked app for appKey through AppDomainController and shows localAppLink
 * or storeAppLink according to its install status. The status is read from the controller's cache
 * in DoStart, updated by mg_adChangeStateAppLink broadcasts when addListenerRefreshAppLink is set,
 * and re-probed on every touch. Each status write also decides whether a touch must first pass the
 * parental gate.
 */
using UnityEngine;
using FullInspector;

public class OpenAppLinkButton : ButtonWidget
{
    //---------------------------------------------
    // Fields region
    [InspectorCategory("Action"), InspectorMargin(16)]
    public string appKey;

    [InspectorTooltip("Сделать актиным GameObject, когда AppLink локальная(приложение установленно)"), InspectorCategory("Action")]
    public GameObject localAppLink;

    [InspectorTooltip("Сделать актиным GameObject, когда AppLink магазтна(приложение не установленно)"), InspectorCategory("Action")]
    public GameObject storeAppLink;

    [InspectorTooltip("Если false то позволяет блокировать обработку Touch через AppState.Instance.lockWidgets"), InspectorCategory("Action"), InspectorMargin(16)]
    public bool ignoreLockWidget;

    /// <summary>
    /// Read in DoAwake and used by the AppIsInstalled setter for the parental-gate rule.
    /// </summary>
    private MageAppType _appType;
    private bool _appIsInstalled;

    [InspectorCategory("Action")]
    public bool addListenerRefreshAppLink = true;

    //---------------------------------------------
    // Properties region
    protected bool AppIsInstalled
    {
        set {
            this._appIsInstalled = value;
            if(localAppLink != null) {
                localAppLink.SetActive(this._appIsInstalled);
            }

            if(storeAppLink != null) {
                storeAppLink.SetActive(!this._appIsInstalled);
            }

            // Parental-gate устанавливается если установленна магазинна верси приложения проекта "_appType" и отображается storeAppLink
            // то есть если storeAppLink показывает то Parental-gate включет. 
            this.widgetSettings.parentalGate = !_appIsInstalled;
            // Example: the app is not installed and _appType is Full, so the gate is on; when the
            // app is installed, or it is not installed and _appType is Lite, the gate is off.
            this.widgetSettings.parentalGate = this.widgetSettings.parentalGate && this._appType == MageAppType.Full;
        }
    }

    //---------------------------------------------
    // Function region
    private void OnRefreshAppLink(string a_appKey, bool isInstalled)
    {
        // Broadcasts carry every app key, so only one matching this button's appKey is applied.
        if(this.appKey == a_appKey) {
            this.AppIsInstalled = isInstalled;
        }
    }

    //---------------------------------------------
    // ButtonWidget region
    protected override void DoAwake()
    {
        this._appType = AppSettings.instance.appInfo.activeAppType;
        if(this.addListenerRefreshAppLink) {
            Messenger.AddListener<string, bool>("mg_adChangeStateAppLink", OnRefreshAppLink);
        }
    }

    protected override void DoStart()
    {
        this.AppIsInstalled = GlobalSingletonBehaviour<AppDomainController>.instance.AppIsInstalled(this.appKey);
    }

    protected override bool DoBreakTouch()
    {
        // ignoreLockWidget bypasses AppState's lockWidgets, but a widget whose canExecute is false
        // is reported either way.
        bool result = this.ignoreLockWidget ? false : GlobalSingletonBehaviour<AppState>.instance.lockWidgets;

        return result || !this.widgetSettings.canExecute;
    }

    protected override void DoTouch()
    {
        //В Free приложение, что бы обновить значение AppLink надо выполнить DoStart, всё остальное не работает!?
        this.AppIsInstalled = GlobalSingletonBehaviour<AppDomainController>.instance.AppIsInstalled(this.appKey, true);
        // The forced re-probe runs first so that the gate decision uses the current status. With a
        // gate, GoAppLink is deferred to the delegate handed to parentalGateSvc.CreateUIView.
        if(this.widgetSettings.parentalGate) {
            GlobalSingletonBehaviour<AppState>.instance.parentalGateSvc.CreateUIView(delegate (MonoBehaviour p) {
                GlobalSingletonBehaviour<AppDomainController>.instance.GoAppLink(this.appKey);
            });
        } else {
            GlobalSingletonBehaviour<AppDomainController>.instance.GoAppLink(this.appKey);
        }
    }


    protected override void DoDestroy()
    {
        // Removal mirrors the registration in DoAwake, under the same flag, and is skipped when
        // the event table has no entry for the event.
        if(this.addListenerRefreshAppLink && Messenger.eventTable.ContainsKey("mg_adChangeStateAppLink")) {
            Messenger.RemoveListener<string, bool>("mg_adChangeStateAppLink", OnRefreshAppLink);
        }
    }
}
