/*
 * Tracks, for each app key in AppSettings.instance.appDomain, whether the linked app is installed,
 * and opens that app or its store page on request. DoAwake seeds the status cache with false and
 * probes every key. Start, and each resume when enabled, re-probe all keys through
 * RefreshAppLinks, which broadcasts mg_adChangeStateAppLink only for keys whose status changed.
 * GoAppLink and CheckAppLink share one link priority: Freemium, then Full with Lite as fallback,
 * then Lite alone.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppDomainController : GlobalSingletonBehaviour<AppDomainController>
{
	//---------------------------------------------
	// Fields region
	private Dictionary<string, AppSettings.AppDomainSettings> _appDomains;
	private Dictionary<string, bool> _appLinkLocal;
	private bool _refreshStatus;


	//---------------------------------------------
	// Function region
	public bool AppIsInstalled(string appKey, bool forceCheck = false)
	{
		// With forceCheck the cache entry is re-probed first; a key absent from _appDomains is
		// never written and still reports false.
		if(forceCheck) {
			this.CheckAppLink(appKey);
		}

		if(this._appLinkLocal.ContainsKey(appKey)) {
			return this._appLinkLocal[appKey];
		} else {
			return false;
		}
	}

	public void RefreshAppLinks()
	{
		// The keys are copied to a list because CheckAppLink writes into _appLinkLocal, and
		// changing a Dictionary while enumerating its Keys collection throws.
		var keys = new List<string>(_appLinkLocal.Keys);
		foreach(string key in keys) {
			var oldStatus = this._appLinkLocal[key];

			this.CheckAppLink(key);
			if(oldStatus != this._appLinkLocal[key]) {
				if(Messenger.eventTable.ContainsKey("mg_adChangeStateAppLink")) {
					Messenger.Broadcast<string, bool>("mg_adChangeStateAppLink", key, this._appLinkLocal[key]);
				}
			}
		}
	}

	public bool GoAppLink(string appKey)
	{
		if(string.IsNullOrEmpty(appKey)) {
			return false;
		}

		if(!this._appDomains.ContainsKey(appKey)) {
			return false;
		}

		// Returns true whenever the domain has a Freemium, Full or Lite link, whether the app was
		// opened or its store page requested. The cache entry is updated too, but no change event
		// is sent here.
		var appDomain = this._appDomains[appKey];
		var appLinks = appDomain.appLinks;
		string appId;

		//Freemium
		if(appLinks.ContainsKey(MageAppType.Freemium)) {
			appId = appLinks[MageAppType.Freemium].appId;
			var appLocalUri = MgCommonUtils.GetAppLocalUri(appId);
			if(SysUtilsProxy.AppIsInstalled(appLocalUri)) {
				this._appLinkLocal[appKey] = true;
				SysUtilsProxy.OpenApp(appLocalUri);
			} else {
				this._appLinkLocal[appKey] = false;
				MgCommonUtils.GetAppInStore(appId);
			}

			return true;
		}

		//Full értektétől függ, hogy mit nyissanak meg
		if(appLinks.ContainsKey(MageAppType.Full)) {
			appId = appLinks[MageAppType.Full].appId;
			var appLocalUri = MgCommonUtils.GetAppLocalUri(appId);
			if(SysUtilsProxy.AppIsInstalled(appLocalUri)) {
				this._appLinkLocal[appKey] = true;
				SysUtilsProxy.OpenApp(appLocalUri);
			} else if(appLinks.ContainsKey(MageAppType.Lite)) {
				// Full is not installed, so Lite is tried next; the Full id is kept so the store
				// fallback can choose by the running app's own type.
				var notFullAppId = appId;
				appId = appLinks[MageAppType.Lite].appId;
				appLocalUri = MgCommonUtils.GetAppLocalUri(appId);
				if(SysUtilsProxy.AppIsInstalled(appLocalUri)) {
					this._appLinkLocal[appKey] = true;
					SysUtilsProxy.OpenApp(appLocalUri);
				} else {
					this._appLinkLocal[appKey] = false;
					// Example: activeAppType is Lite and neither Full nor Lite is installed, so
					// the store page for the Lite id opens; when the running app is Full, the Full
					// id's page opens instead.
					if(AppSettings.instance.appInfo.activeAppType == MageAppType.Full) {
						MgCommonUtils.GetAppInStore(notFullAppId);
					} else {
						MgCommonUtils.GetAppInStore(appId);
					}
				}
			} else {
				this._appLinkLocal[appKey] = false;
				MgCommonUtils.GetAppInStore(appId);
			}

			return true;
		}

		if(appLinks.ContainsKey(MageAppType.Lite)) {
			appId = appLinks[MageAppType.Lite].appId;
			var appLocalUri = MgCommonUtils.GetAppLocalUri(appId);
			if(SysUtilsProxy.AppIsInstalled(appLocalUri)) {
				this._appLinkLocal[appKey] = true;
				SysUtilsProxy.OpenApp(appLocalUri);
			} else {
				this._appLinkLocal[appKey] = false;
				MgCommonUtils.GetAppInStore(appId);
			}

			return true;
		}

		return false;
	}

	//Проверка установлено ли AppDomin приложения на устройстве
	private bool CheckAppLink(string appKey)
	{
		if(string.IsNullOrEmpty(appKey)) {
			return false;
		}

		if(!this._appDomains.ContainsKey(appKey)) {
			return false;
		}

		var appDomain = this._appDomains[appKey];
		var appLinks = appDomain.appLinks;
		// Follows GoAppLink's priority without opening anything. It returns true for Freemium and
		// Full domains and false for a Lite-only domain or an invalid key, and the calls shown
		// here ignore that value.
		var appId = string.Empty;

		//Freemium
		if(appLinks.ContainsKey(MageAppType.Freemium)) {
			appId = appLinks[MageAppType.Freemium].appId;
			var appLocalUri = MgCommonUtils.GetAppLocalUri(appId);
			this._appLinkLocal[appKey] = SysUtilsProxy.AppIsInstalled(appLocalUri);
			return true;
		}

		//Full приоритетный но если его уд нет то пытается проверить Lite (потому что и то и то Full)
		else if(appLinks.ContainsKey(MageAppType.Full)) {
			appId = appLinks[MageAppType.Full].appId;
			var appLocalUri = MgCommonUtils.GetAppLocalUri(appId);
			if(SysUtilsProxy.AppIsInstalled(appLocalUri)) {
				this._appLinkLocal[appKey] = true;
			} else if(appLinks.ContainsKey(MageAppType.Lite)) {
				appId = appLinks[MageAppType.Lite].appId;
				appLocalUri = MgCommonUtils.GetAppLocalUri(appId);
				this._appLinkLocal[appKey] = SysUtilsProxy.AppIsInstalled(appLocalUri);
			} else {
				this._appLinkLocal[appKey] = false;
			}
			return true;
		}

		//Только Lite API Level проверить Lite 
		else if(appLinks.ContainsKey(MageAppType.Lite)) {
			appId = appLinks[MageAppType.Lite].appId;
			var appLocalUri = MgCommonUtils.GetAppLocalUri(appId);
			this._appLinkLocal[appKey] = SysUtilsProxy.AppIsInstalled(appLocalUri);
		}

		return false;
	}

	//---------------------------------------------
	// MonoBehaviour region	
	protected override void DoAwake()
	{
		base.DoAwake();

		this._appDomains = AppSettings.instance.appDomain;
		this._appLinkLocal = new Dictionary<string, bool>();
		this._refreshStatus = AppSettings.instance.refreshAppLinksInResume;

		foreach(string key in _appDomains.Keys) {
			// Seeding false before probing gives every domain key an entry, so RefreshAppLinks can
			// read an old status even when the probe finds no known link type and leaves the entry
			// unset.
			this._appLinkLocal.Add(key, false);
			this.CheckAppLink(key);
		}
	}

	private void Start()
	{
		StartCoroutine(MgCoroutineHelper.WaitThenCallback(7.0f, () => {
			this.RefreshAppLinks();
		}));
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		// A pauseStatus of false means the app is resuming; the re-probe then runs after a 3.0f
		// delay, and only when _refreshStatus is set.
		if(!pauseStatus && this._refreshStatus) {
			StartCoroutine(MgCoroutineHelper.WaitThenCallback(3.0f, () => {
				this.RefreshAppLinks();
			}));
		}
	}
}
