/*
 * Holds the app's configuration as a single ScriptableObject asset whose nested settings objects
 * cover app identity and versions, push entries per app type, downloadable content,
 * cross-promotion, in-app purchase, scenes, UI and effects. Many values are stored per MageAppType
 * in dictionaries, and AppInformation's activeAppType picks which entry the per-type properties
 * read and write. Changing that one field therefore switches product name, bundle version, short
 * bundle id and split-binary flags together. Collection properties lazily build default
 * dictionaries on first read, so callers get non-null collections even from a freshly created
 * asset. One shared instance is loaded on demand from Resources under a platform-specific asset
 * name, and an empty in-memory instance is used if loading throws.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using FullInspector;

/// <summary>
/// Derives from FullInspector's BaseScriptableObject with the FullSerializer serializer so the many
/// Dictionary fields below are stored, since Unity's own serializer does not persist dictionaries.
/// </summary>
public class AppSettings : BaseScriptableObject<FullSerializerSerializer> {
	
	#region Types.Data
	
	[Serializable]
	public class PNSSettings : BaseObject {
		public bool enabled = false;

		[InspectorShowIf("enabled")]
		public string appId;
		[InspectorShowIf("enabled")]
		public string googleProjectNumber;
	}

	[Serializable]
	public class AppLinkSettings : BaseObject {
		public string appId;
	}

	[Serializable]
	public class AppDomainSettings : BaseObject {
		[InspectorHidePrimary][SerializeField][InspectorKeyWidth(0.1f)]
		private Dictionary<MageAppType, AppLinkSettings> _appLinks;
		[InspectorKeyWidth(0.1f)][ShowInInspector][InspectorMargin(20)][InspectorHeader("Список AppLinks для AppDomain")]
		public Dictionary<MageAppType, AppLinkSettings> appLinks{ get{
				if(_appLinks == null) _appLinks = new Dictionary<MageAppType, AppLinkSettings>(){{MageAppType.Freemium, new AppLinkSettings()},{MageAppType.Full, new AppLinkSettings()},{MageAppType.Lite, new AppLinkSettings()}};
				return _appLinks;
			} set {
				if(value == null)
				{
					if(_appLinks == null) _appLinks = new Dictionary<MageAppType, AppLinkSettings>(){{MageAppType.Freemium, new AppLinkSettings()},{MageAppType.Full, new AppLinkSettings()},{MageAppType.Lite, new AppLinkSettings()}};
				}
				else _appLinks = value;
			}
		}
	}

	[Serializable]
	public class DLCSettings : BaseObject
	{
		private const string defaultSuffixContentUri = "http://content.example/app";

		/// <summary>
		/// Read-only and backed by a constant, so no serialized or inspector value can change what
		/// callers receive.
		/// </summary>
		[InspectorOrder(2.0), ShowInInspector]
		public string suffixContentUri
		{get{ return defaultSuffixContentUri; } }
	}

	[Serializable]
	public class CPSettings : BaseObject {
		[InspectorOrder(1.0)]
		[InspectorComment(CommentType.Warning, "TestMode: тестовый режим.")]
		public bool testMode = false;
		[InspectorOrder(2f)]
		[InspectorComment(CommentType.None, "!D TestMode: Сброс сохраненных настроек.")]
		[InspectorTooltip("Применяется при testMode == true. Если true то сбрасывает сохраненные настройки!")]
		[InspectorShowIf("testMode")]
		public bool resetActiveUpdate = true;
		[InspectorOrder(4.0)]
		[InspectorTooltip("Индекс сцены с которой отключается фоновая загрузка контента. Если -1, то работает всегда.")]
		[InspectorComment(CommentType.None, "Индекс сцены с которой отключается фоновая загрузка контента.")]
		public int denyRunUpdateFromLevel = -1;
		[InspectorOrder(5.2)]
		[InspectorComment(CommentType.Warning, "alwaysLandscape: в проекте только префаб для landscape UIView")]
		public bool alwaysLandscape = false;
		[InspectorOrder(5.0)]
		public MageAppUIViewMode UIViewMode = MageAppUIViewMode.CrossPromotionView;
		/// <summary>
		/// Backing store for UriPrefabs; read it through that property so the default entries are
		/// filled in.
		/// </summary>
		[InspectorOrder(5.5)][SerializeField][InspectorHidePrimary]
		private Dictionary<MageAppUILang, string> _uriPrefabs;

		[InspectorOrder(6.0)]
		[InspectorComment(CommentType.None, "Пауза перед завершением задачи загрузки изображений. (>=0.25 sec)")]
		public float waitBeforeCompleteImagesLoading = 0.25f;

		[InspectorComment(CommentType.Warning, "Отключить кросс промоушен")]
		[InspectorOrder(0.1)]
		public bool disable = false;

		[InspectorOrder(5.51)][ShowInInspector]
		public Dictionary<MageAppUILang, string> UriPrefabs
		{
			set {_uriPrefabs = value;}
			get {
				// Refills only when the dictionary is null or empty, and then both en and ru point
				// to the same prefab path. A dictionary with at least one entry is returned
				// unchanged even if a language is missing. Assigning null through the setter is
				// allowed; the next read restores the defaults.
				if(_uriPrefabs == null || _uriPrefabs.Count < 1) _uriPrefabs = new Dictionary<MageAppUILang, string> () {
					{ MageAppUILang.en, "UI/CPUIViewControl" }, { MageAppUILang.ru, "UI/CPUIViewControl" }
				};
				return _uriPrefabs;
			}
		}
	}

	[Serializable]
	public class IAPSettings : BaseObject {
		[InspectorOrder(1.0)]
		public Boolean enabled = false;
		[InspectorShowIf("enabled")]
		[InspectorOrder(2.0)]
		[InspectorName("UIView Mode")]
		public MageAppUIViewMode UIViewMode = MageAppUIViewMode.InAppView;
		[InspectorName("Broadcast PlayMaker Events")]
		[InspectorOrder(2.1)]
		public bool broadcastPMEvents = true;
		/// <summary>
		/// Visible only when isGetFullVersion is true, that is when enabled is false, so the
		/// inspector shows either the in-app view settings or the get-full-version ones, never
		/// both.
		/// </summary>
		[InspectorShowIf("isGetFullVersion")]
		[InspectorOrder(2.0)]
		public MageAppUIViewMode GetFullVersionViewMode = MageAppUIViewMode.BuyFullVersionView;
		[InspectorOrder(3.0)][InspectorHidePrimary][SerializeField]
		private Dictionary<MageAppUILang, string> _uriPrefabs;
		[InspectorOrder(3f)][InspectorHidePrimary][SerializeField]
		private Dictionary<MageAppUILang, string> _uriGfVPrefabs;
		[InspectorOrder(4.1)]
		[InspectorTooltip("Задержка перед закрытием UIView InApp/GetFullVersion для создания эффектов")]
		[InspectorRange(0.2f, 2.0f)]
		public float timeWaitBeforeClose = 0.2f;
		[InspectorOrder(6.0)][InspectorMargin(12)][InspectorHeader("Отслеживать наличие полной врсии на устройстве")]
		public bool trackFullVersion = true;

		/// <summary>
		/// Pure inverse of enabled; it exists for the InspectorShowIf conditions on the
		/// get-full-version members.
		/// </summary>
		private  bool isGetFullVersion{get{ return !enabled;}}

		[InspectorOrder(3.1)][ShowInInspector][InspectorShowIf("enabled")]
		public Dictionary<MageAppUILang, string> UriPrefabs
		{
			set {_uriPrefabs = value;}
			get {
				// Same refill rule as in CPSettings: null or empty gets en and ru entries with one
				// shared in-app prefab path, while a partly filled dictionary is kept as is.
				if(_uriPrefabs == null || _uriPrefabs.Count < 1) _uriPrefabs = new Dictionary<MageAppUILang, string> () {
					{ MageAppUILang.en, "UI/InAppUIViewControl" }, { MageAppUILang.ru, "UI/InAppUIViewControl" }
				};
				return _uriPrefabs;
			}
		}
		[InspectorOrder(3.1)][ShowInInspector][InspectorShowIf("isGetFullVersion")]
		public Dictionary<MageAppUILang, string> GetFullVersionUriPrefabs
		{
			set {_uriGfVPrefabs = value;}
			get {
				// Kept in its own backing field so the get-full-version prefab paths are refilled
				// and stored independently of UriPrefabs.
				if(_uriGfVPrefabs == null || _uriGfVPrefabs.Count < 1) _uriGfVPrefabs = new Dictionary<MageAppUILang, string> () {
					{ MageAppUILang.en, "UI/GetFullVersionViewControl" }, { MageAppUILang.ru, "UI/GetFullVersionViewControl" }
				};
				return _uriGfVPrefabs;
			}
		}
	}

	[Serializable]
	public class SceneSettings : BaseObject {
		// Logo first scene
		[ShowInInspector]
		// Логотип игрового приложения
		public int LogoIndex{ get { return 0; } }
		[ShowInInspector]
		// Старт приложения: меню, etc.
		public int MainIndex{ get { return 1; } }
		[ShowInInspector]
		// Контент: пакеты наборов слов, кросс промо, inApp, etc.
		public int ContentIndex{ get { return 2; } }

		// Сцена с настраиваемым логотипом
		[InspectorMargin(6)]
		[InspectorComment(CommentType.None, "Splash scene (custom Logotype)")]
		public int SplahIndex{ get; private set; }

		[InspectorMargin(6)][InspectorTooltip("Сцена для очистки ресурсов")]
		[InspectorComment(CommentType.None, "Очистка ресурсов")]
		public int CleanerIndex{get; private set;}
	}

	[Serializable]
	public class UISettings : BaseObject {
		/// <summary>
		/// Must equal the number of entries in the default supportedLang dictionary below (12),
		/// because both the getter and the setter compare counts against it.
		/// </summary>
		private const int LangCount = 12;
		private const string defaultUrlHome = "http://home.example/";
		private const string defaultUrlSupport = "http://home.example/";
		[InspectorHidePrimary][SerializeField]
		private Dictionary<MageAppUILang, bool> _supportedLang;

		[InspectorHidePrimary][SerializeField]
		private bool _isMultiLang = true;

		[InspectorComment(CommentType.None, "!R")][ShowInInspector]
		public bool isMultiLang{get{ return _isMultiLang; }private set { _isMultiLang = value; }}

		[InspectorComment(CommentType.None, "!R")][ShowInInspector]
		public MageAppUILang defaultLang{ get { return _defaultLang; } private set { if(value == MageAppUILang.en || value == MageAppUILang.ru || value == MageAppUILang.cn) _defaultLang = value; else Debug.LogError("AppSettings:DefaultLang: '".AddTime() + value +"' no suppoerted value!"); } }
		[Obsolete("AppSettings - use property defaultLang")]
		public MageAppUILang DefaultLang{ get { return _defaultLang; } }

		[InspectorHidePrimary][SerializeField]
		private MageAppUILang _defaultLang = MageAppUILang.en;

		private string _defaultLangStr = string.Empty;

		public string defaultLangStr {
			get { 
				// Computed from defaultLang on the first read and cached. Later reads return the
				// cached name, so it reflects the language as it was at that first access.
				if (string.IsNullOrEmpty (_defaultLangStr)) {
					_defaultLangStr = Enum.GetName(typeof(MageAppUILang), defaultLang);
				}
				return _defaultLangStr; }
		}

		[Obsolete("AppSettings - use property defaultLangStr")]
		public string DefaultLangStr { get {return defaultLangStr;} }

		[ShowInInspector][InspectorShowIf("_isMultiLang")]
		public Dictionary<MageAppUILang, bool> supportedLang{ 
			get {
				// Rebuilds the defaults when the dictionary is null or has fewer than LangCount
				// entries. The old dictionary is cleared first, so any caller still holding it
				// sees it empty. The defaults enable only en and ru.
				if (_supportedLang == null || _supportedLang.Count < LangCount) {
					if (_supportedLang != null)
						_supportedLang.Clear ();
					_supportedLang = new Dictionary<MageAppUILang, bool> () {
						{MageAppUILang.none, false},
						{MageAppUILang.en, true},
						{MageAppUILang.ru, true},
						{MageAppUILang.jp, false},
						{MageAppUILang.fr, false},
						{MageAppUILang.sp, false},
						{MageAppUILang.it, false},
						{MageAppUILang.pt, false},
						{MageAppUILang.de, false},
						{MageAppUILang.cn, false},
						{MageAppUILang.kr, false},
						{MageAppUILang.tr, false}
					};
				}
				return _supportedLang; 
			}
			set {
				// Any null value, or any dictionary whose count is not exactly 12, is dropped
				// silently and the current dictionary stays.
				if (value == null || value.Count != LangCount) {
					return;
				}
				_supportedLang = value;
			}
		}
		[Obsolete("AppSettings - use property supportedLang")]
		public Dictionary<MageAppUILang, bool> SupportedLang{ get { return supportedLang; } }

		[InspectorMargin(12)][ShowInInspector]
		[InspectorComment(CommentType.None, "Сайт: домашняя страница")]
		public string UrlHome{ get { return defaultUrlHome; } }

		[InspectorComment(CommentType.None, "Сайт: страница поддержки")][ShowInInspector]
		public string UrlSupport{ get { return defaultUrlSupport; } }

		[InspectorComment(CommentType.None, "Путь к текстовым assets в Resources")][ShowInInspector]
		public string UriTexts { get { return "UI/Texts/"; } }

		[InspectorComment(CommentType.None, "Путь к текстурам в Resources")][ShowInInspector]
		public string UriTextures { get { return "UI/Textures/"; } }

		[InspectorComment(CommentType.None, "Путь к звуковым эффектам в Resources")][ShowInInspector]
		public string UriSounds { get { return "UI/Sounds/"; } }

		[NonSerialized]
		private string _clickName = "SingleClick";

		[InspectorComment(CommentType.None, "Имя аудиофайла клика")][ShowInInspector]
		public string clickName
		{get{ return _clickName; } private set {
				// Empty or null falls back to "SingleClick", so clickName and UriClick never yield
				// an empty file name.
				if(!string.IsNullOrEmpty(value)) _clickName = value;
				else _clickName = "SingleClick";
			}}

		[InspectorComment(CommentType.None, "Screen SleepTimeout.NeverSleep = -1 or SleepTimeout.SystemSetting = -2")]
		public int sleepTimeout = SleepTimeout.NeverSleep;

		/// <summary>
		/// Joins the sounds folder and click name, e.g. "UI/Sounds/" + "SingleClick" gives
		/// "UI/Sounds/SingleClick", a path relative to Resources.
		/// </summary>
		[ShowInInspector] public string UriClick{get{ return UriSounds + clickName; } }
	}

	[Serializable]
	public class EffectSettings : FullInspector.BaseObject {
		[InspectorTooltip("Параметры по умолчанию для ScreenFading")]
		public Mage.Effects.FadingParams fading;
		[InspectorTooltip("Параметры по умолчанию для фона затемнения Parental Gate")]
		public Mage.Effects.BackScreenParams parentalGateBackScreen;
	}

	[Serializable]
	public class AppInformation : BaseObject {
		
		private const string defaultPrefixBundleId = "com.examplestudio";
		private const string defaultCompanyName = "Example Studio Ltd.";
		private const string defaultProductName = "dummy";
		
		private enum AppConfigAssetsGroup{
			None,
			Icons,
			SplashImage,
			Manifest
		}

		/// <summary>
		/// Product names per app type; productName reads and writes only the entry for the active
		/// app type.
		/// </summary>
		[InspectorOrder(1.1)][InspectorHidePrimary][SerializeField]
		private Dictionary<MageAppType, string> _productNames;

		private string GetAppConfigUriPath(AppConfigAssetsGroup assetsGroup, bool commonConfig = false, string subPath = null)
		{
			string path = string.Empty;
			return path;
		}

		[InspectorOrder(1.1)][ShowInInspector]
		public string companyName{ get {return defaultCompanyName;} }
		[InspectorOrder(1.11)][ShowInInspector]
		public string productName{ 
			get {
				if (_productNames == null) {
					_productNames = new Dictionary<MageAppType, string> ();
				}
				// Lazily creates the dictionary, then looks up the active app type with
				// defaultProductName passed as the fallback for a missing entry.
				return _productNames.SafeGet (_activeAppType, defaultProductName);
			}
			set {
				if (_productNames == null) {
					_productNames = new Dictionary<MageAppType, string> ();
				}
				_productNames.SafeSet (_activeAppType, value);
			}
		}

		[InspectorOrder(1.21)][ShowInInspector][InspectorMargin(12)]
		public MageAppType activeAppType{
			get {
				return _activeAppType;
			}
			set {
				_activeAppType = value;		
			}
		}
		[InspectorHidePrimary]
		[Obsolete("use property activeAppType")]
		public MageAppType ActiveAppType{
			get {
				return _activeAppType;		
			}
		}

		/// <summary>
		/// Uses the enum member name, e.g. "Full" for the default value.
		/// </summary>
		public string activeAppTypeStr {
			get {
				return Enum.GetName (typeof(MageAppType), _activeAppType);
			}
		}
		[Obsolete("use property activeAppTypeStr")]
		public string ActiveAppTypeStr {
			get {
				return Enum.GetName (typeof(MageAppType), _activeAppType);
			}
		}

		[InspectorOrder(1.2)][InspectorHidePrimary][SerializeField]
		private MageAppType _activeAppType = MageAppType.Full;

		[InspectorOrder(1.3)][InspectorHidePrimary][SerializeField]
		private Dictionary<MageAppType, string> _bundleVersions;

		[InspectorOrder(3.1)][InspectorHidePrimary][SerializeField]
		private Dictionary<MageAppType, string> _appIds;
		
		/// <summary>
		/// Matches only a whole string made of digits and dots, such as "2.3.4". Strings with
		/// letters or spaces fall back to the default version in GetVersion.
		/// </summary>
		const string bundleVersionPattern = @"^([\d\.]+)$";
		
		Version GetVersion(string ver)
		{
			Version appVer = new Version(1, 0, 0, 1);
			if(Regex.IsMatch(ver, bundleVersionPattern)){
				Match m = Regex.Match(ver, bundleVersionPattern);
				try{
					Version v = new Version(m.Groups[0].Value);
					int maj = (v.Major < 0) ? 1 : v.Major;
					int min = (v.Minor < 0) ? 0 : v.Minor;
					int build = (v.Build < 0) ? 0 : v.Build;
					int rev = (v.Revision < 0) ? 0 : v.Revision;
					appVer = new Version(maj, min, build, rev);
				} catch {
					// skip mal-formed version strings
				}
			}
			return appVer;
		}
		int GetBundleCode(Version version){
			return 1000 * (1000 * version.Major + 100 * version.Minor + version.Build) + version.Revision;
		}

		[ShowInInspector][InspectorOrder(1.31)]
		public string bundleVersion
		{
			get{ 
				if (_bundleVersions == null) {
					_bundleVersions = new Dictionary<MageAppType, string> ();
				}
				return _bundleVersions.SafeGet (_activeAppType, "1.0.0.0");
			}
			private set{ 
				if (_bundleVersions == null) {
					_bundleVersions = new Dictionary<MageAppType, string> ();
				}
				// Stores the string under the active app type only; other app types keep their own
				// versions.
				_bundleVersions.SafeSet (_activeAppType, value);				
				string v = value;
				Version ver = GetVersion(v);
			}
		}

		public void UpdateBuildVersion(string newVersion, bool updatePlayerSetings = true)
		{
			// Goes through the private bundleVersion setter, so the new version is recorded only
			// for the currently active app type.
			bundleVersion = newVersion;
		}

		[InspectorOrder(2.11)][ShowInInspector][InspectorMargin(12)][InspectorDivider]
		public MageAppCategory productCategory{
			get{ return _productCategory; } 
			private set { _productCategory = value; }
		}
		[InspectorOrder(2.1)][InspectorHidePrimary][SerializeField]
		private MageAppCategory _productCategory;

		[InspectorDivider][InspectorMargin(12)][InspectorTooltip("App ID приложения используется при поиске в AppStore, etc.")]
		[ShowInInspector][InspectorHeader("Application ID:")][InspectorOrder(3.11)][InspectorIndent]
		public string appId{ get{ return bundleIdentifier; } private set { } }
		public string appUrlScheme { get{ return appId; } }

		[InspectorMargin(12)][ShowInInspector]
		[InspectorOrder(3.2)]
		[InspectorComment(CommentType.Warning, "App ID полной версии приложения!")]
		[InspectorTooltip("Используется в Lite версии: GetFullVersion, etc.!")][InspectorIndent]
		public string fullVersionAppId{ get{ return activeAppType == MageAppType.Freemium ? GetBundleIdentifier(MageAppType.Freemium) : GetBundleIdentifier(MageAppType.Full);} private set { } }
		[InspectorMargin(12)][ShowInInspector]
		[InspectorOrder(3.21)]
		[InspectorComment(CommentType.Warning,"App ID лайт версии приложения!")][InspectorIndent]
		public string liteVersionAppId{ get{ return  activeAppType == MageAppType.Freemium ? GetBundleIdentifier(MageAppType.Freemium) : GetBundleIdentifier(MageAppType.Lite);} private set { } }

		public string GetFullVersionUri(){
			// Always built from the Full type's bundle identifier, whatever the active app type.
			string uriGFV = "market://details?id=" + GetBundleIdentifier(MageAppType.Full);

			return uriGFV;
		}
		public string GetUriInStore(string appId = null){
			// A null or empty argument falls back to this app's own appId.
			if (string.IsNullOrEmpty (appId)) {
				appId = this.appId;
			}

			string uri = "market://details?id="+ appId;

			return uri;
		}

		[NonSerialized]
		string _fullVersionAppUrlScheme = string.Empty;
		[NotSerialized]
		public string fullVersionAppUrlScheme {
			get{ 
				// Filled from fullVersionAppId on first read and then cached. Being NonSerialized,
				// the cache starts empty on each load, but within a session it does not follow
				// later changes to the active type or ids.
				if (string.IsNullOrEmpty(_fullVersionAppUrlScheme)) {
					_fullVersionAppUrlScheme = fullVersionAppId;
				}
				return _fullVersionAppUrlScheme;
			}
		}

		public string GetFullVersionAppUrl(){
			return fullVersionAppUrlScheme;
		}

		public string GetAppsDevUri(){
			string uriDev = string.Empty;
			uriDev = "https://play.google.com/store/apps/dev?id=DEVELOPER_ID";
			return uriDev;
		}

		[InspectorOrder(3.31)]
		[InspectorMargin(8)][InspectorDivider]
		[ShowInInspector]
		public string shortBundleId{ 
			get{ 
				if (_shortBundleIds == null)
					_shortBundleIds = new Dictionary<MageAppType, string> ();
				// A missing entry reads as defaultProductName, so this is never empty unless an
				// empty string was stored.
				return _shortBundleIds.SafeGet (_activeAppType, defaultProductName);
			} 
			private set{
				if (_shortBundleIds == null) {
					_shortBundleIds = new Dictionary<MageAppType, string> ();
				}
				_shortBundleIds.SafeSet (_activeAppType, value);
			}
		}

		public string fullVersionShortBundleId{
			get{ 
				if (_shortBundleIds == null) {
					_shortBundleIds = new Dictionary<MageAppType, string> ();
				}
				// Freemium is treated as its own full version; for any other active type the Full
				// entry is used.
				if (_activeAppType == MageAppType.Freemium) {
					return _shortBundleIds.SafeGet (_activeAppType, defaultProductName);
				}
				else{
					return _shortBundleIds.SafeGet (MageAppType.Full, defaultProductName);
				}
			}
		}

		public string liteVersionShortBundleId{
			get {						
				if (_shortBundleIds == null) {
					_shortBundleIds = new Dictionary<MageAppType, string> ();
				}
				return 	_shortBundleIds.SafeGet (MageAppType.Lite, defaultProductName);
			}
		}

		[InspectorOrder(3.3)][InspectorHidePrimary][SerializeField]
		private Dictionary<MageAppType, string> _shortBundleIds;

		/// <summary>
		/// Returns true if the argument equals the short id of Lite, Full or Freemium. Missing
		/// entries compare as defaultProductName, so with no Lite entry stored,
		/// IsCurrentAppProduct("dummy") returns true.
		/// </summary>
		public bool IsCurrentAppProduct(string shortBundleId) {
			if (_shortBundleIds == null) {
				_shortBundleIds = new Dictionary<MageAppType, string> ();
			}
			return _shortBundleIds.SafeGet (MageAppType.Lite, defaultProductName) == shortBundleId ||
				_shortBundleIds.SafeGet (MageAppType.Full, defaultProductName) == shortBundleId ||
			_shortBundleIds.SafeGet (MageAppType.Freemium, defaultProductName) == shortBundleId;
		}

		[InspectorOrder(3.35)][InspectorHidePrimary][SerializeField]
		private string _prefixBundleId = defaultPrefixBundleId;

		[InspectorOrder(3.36)]
		[ShowInInspector]
		public string prefixBundleId{
			get{ return _prefixBundleId;}
			private set{_prefixBundleId = value;}
		}
		public string GetLowerInvariantPrefixBundleId(){
			// Throws if the stored prefix was set to null, since it is lowered without a null
			// check.
			return _prefixBundleId.ToLowerInvariant();
		}

		[InspectorOrder(3.4)][InspectorMargin(12)][InspectorDivider]
		[ShowInInspector][InspectorHeader("Application Bundle Identifier:")]
		[InspectorTooltip("!C BundleIdentifier = prefixBundleId + shortBundleId")]
		[NotSerialized][InspectorIndent]
		public string bundleIdentifier{ get {
				// Joins the prefix and short id with a dot, e.g. "com.examplestudio" and "words"
				// give "com.examplestudio.words". The ".*" wildcard form appears only when an
				// empty short id is stored, because a missing entry already reads as
				// defaultProductName.
				string id = shortBundleId;
				if(string.IsNullOrEmpty(id)) id = prefixBundleId + ".*";
				else id = prefixBundleId + "." + shortBundleId;
				return id;
			}
		}
		public string GetBundleIdentifier(MageAppType appType){
			// Unlike bundleIdentifier, a null dictionary or missing entry yields the prefix plus
			// ".*" rather than the default product name. It also does not create the dictionary.
			if(_shortBundleIds == null) return _prefixBundleId + ".*";
			string id = _shortBundleIds.SafeGet (appType, string.Empty);
			if (string.IsNullOrEmpty (id))
				id = _prefixBundleId + ".*";
			else id = _prefixBundleId + "." + id;
			return id;
		}

		[InspectorShowIf("isAndroid")]
		[InspectorOrder(7.0)]
		[InspectorHeader("Android settings")][InspectorMargin(12)][InspectorDivider]
		[InspectorComment(CommentType.Info, "Магазин распространения:")]
		[ShowInInspector]
		public MageAppAndroidStore androidStore;
		[NotSerialized]
		public bool isAndroid { get { return true; } }
		[NotSerialized]
		public bool isAndroidOBB { get { return false; } }

		[InspectorMargin(12)][InspectorShowIf("isAndroid")]
		[InspectorTooltip("public key from the Android developer portal")]
		[InspectorOrder(7.1)]
		public string publicKey = string.Empty;

		[InspectorOrder(7.2)]
		[InspectorHeader("APK Expansion")][InspectorMargin(10)]
		[InspectorShowIf("isAndroid")]
		[ShowInInspector] public
		bool splitBinary {get{
				if (_splitBinary == null) {
					_splitBinary = new Dictionary<MageAppType, bool> (){ {MageAppType.Full, false}, {MageAppType.Lite, false}, {MageAppType.Freemium, false} };
				}
				// The dictionary is seeded with false for all three app types, and a missing
				// active type also reads as false.
				var ret = _splitBinary.SafeGet (_activeAppType, false);
				return ret;
			}
			private set {				
				if (_splitBinary == null) {
					_splitBinary = new Dictionary<MageAppType, bool> (){ {MageAppType.Full, false}, {MageAppType.Lite, false}, {MageAppType.Freemium, false} };
				}
				_splitBinary.SafeSet (_activeAppType, value);
			}
		}
		[InspectorHidePrimary][SerializeField]
		private Dictionary<MageAppType, bool> _splitBinary;

		[InspectorOrder(7.21)]
		[InspectorShowIf("isAndroidOBB")]
		[ShowInInspector]
		public 
		bool usePatchOBB{get{
				if (_usePatchOBB == null) {
					_usePatchOBB = new Dictionary<MageAppType, bool> (){ {MageAppType.Full, false}, {MageAppType.Lite, false}, {MageAppType.Freemium, false} };
				}
				bool res = _usePatchOBB.SafeGet (_activeAppType, false);
				// True only when both the stored flag and splitBinary are true for the active
				// type. The setter stores the raw value, so a stored true can read back as false
				// while splitBinary is off.
				return  res && splitBinary; }
			private set {
				if (_usePatchOBB == null) {
					_usePatchOBB = new Dictionary<MageAppType, bool> (){ {MageAppType.Full, false}, {MageAppType.Lite, false}, {MageAppType.Freemium, false} };
				}
				bool val = value;
				_usePatchOBB.SafeSet (_activeAppType, val);
			}
		}
		[InspectorHidePrimary][SerializeField]
		private Dictionary<MageAppType, bool> _usePatchOBB;
	}

	#endregion
	#region MainFields

	[ShowInInspector][InspectorHeader("Параметры Application")]
	[InspectorMargin(16)][InspectorOrder(1.0)][InspectorCategory("Main")]
	public AppInformation appInfo;

	[InspectorHidePrimary]
	[InspectorKeyWidth(0.1f)]
	[SerializeField]
	private Dictionary<MageAppType, PNSSettings> _PNSList;
	[ShowInInspector][InspectorHeader("Push Notification Service (PNS)")]
	[InspectorMargin(20)][InspectorOrder(20.0)]
	[InspectorCategory("ACS")]
	[InspectorKeyWidth(0.1f)]
	public Dictionary<MageAppType, PNSSettings> PNSList
	{set {
			// A null assignment never clears the list; it keeps the current one or creates the
			// seeded defaults.
			if(value == null)
			{
				if(_PNSList == null) _PNSList = new Dictionary<MageAppType, PNSSettings>(){{MageAppType.Freemium, new PNSSettings()},{MageAppType.Full, new PNSSettings()},{MageAppType.Lite, new PNSSettings()}};
			}
			else _PNSList = value;
		}
		get {
			if(_PNSList == null) _PNSList = new Dictionary<MageAppType, PNSSettings>(){{MageAppType.Freemium, new PNSSettings()},{MageAppType.Full, new PNSSettings()},{MageAppType.Lite, new PNSSettings()}};
			return _PNSList;
		}
	}
	public PNSSettings PNS {
		get{
			if(_PNSList == null) _PNSList = new Dictionary<MageAppType, PNSSettings>(){{MageAppType.Freemium, new PNSSettings()},{MageAppType.Full, new PNSSettings()},{MageAppType.Lite, new PNSSettings()}};
			// Requires appInfo to be non-null, since the active app type is read from it.
			MageAppType activeAppType = appInfo.activeAppType;
			// Adds a fresh entry for an active type missing from a non-default dictionary, so the
			// indexer below cannot throw and the returned object is the stored one, so edits
			// persist.
			if(!_PNSList.ContainsKey(activeAppType)) _PNSList.Add(activeAppType, new PNSSettings());
			return _PNSList[activeAppType];
		}
	}

	[InspectorHeader("Параметры загружаемого контента (DLC)")]
	[InspectorMargin(20)]
	[InspectorCategory("DLC")][InspectorOrder(10.0)][ShowInInspector]
	public DLCSettings DLC;

	[InspectorOrder(10.1)][ShowInInspector]
	[InspectorHeader("Параметры конфигурации cross-promotion (CP)")][InspectorMargin(20)]
	[InspectorCategory("DLC")]
	public CPSettings CP;

	[ShowInInspector][InspectorHeader("Параметры конфигурации InApp")]
	[InspectorCategory("IAP")][InspectorOrder(25.0)][InspectorMargin(20)]
	public IAPSettings IAP;

	[InspectorKeyWidth(0.1f)]
	[InspectorHidePrimary]
	[SerializeField]
	private Dictionary<string, AppDomainSettings> _appDomains;

	[InspectorKeyWidth(0.1f)][ShowInInspector][InspectorMargin(20)][InspectorHeader("AppLinks для AppDomain активной платформы исполнения")]
	[InspectorOrder(20.1)][InspectorCategory("ACS")]
	public Dictionary<string, AppDomainSettings> appDomain {
		get{ 
			if (_appDomains == null) {
				_appDomains = new Dictionary<string, AppDomainSettings> ();
			}
			return _appDomains; } 
		set {
			if (value == null) {
				if (_appDomains == null) {
					_appDomains = new Dictionary<string, AppDomainSettings> ();
				}
			}
			else {
				_appDomains = value;
			}
		}
	}
	[ShowInInspector][InspectorHeader("Конфигурация сцен")]
	[InspectorCategory("Scene")][InspectorMargin(20)][InspectorDivider][InspectorOrder(50.0)]
	[InspectorTooltip("Параметры конфигурации сцен")]
	public SceneSettings Scene;

	[InspectorOrder(30.0)]
	[InspectorCategory("UI")]
	[InspectorHeader("Параметры UI: язык, Resources, UIView")]
	[ShowInInspector][InspectorMargin(20)]
	public UISettings UI;

	[InspectorHeader("Параметры Effects: fading")]
	[InspectorCategory("UI")]
	[InspectorOrder(30.1)][ShowInInspector][InspectorMargin(20)]
	public EffectSettings Effect;


	[InspectorCategory("ACS")]
	[InspectorOrder(20.2)][ShowInInspector]
	[InspectorTooltip("При выходе из фона обновлять статус AppLinks")]
	public bool refreshAppLinksInResume = true;

	#endregion
	#region AutoInitialize ReadOnly Fields

	[Obsolete("use AppSettings.instance")]
	public static AppSettings Instance
	{
		get{ return instance; }
	}

	public static AppSettings instance
	{get{
			try { 
				if(_instance == null){
					// Loads lazily on first access using the platform-specific assetFullName under
					// subPath. If the load returns null without throwing, _instance stays null and
					// the next access tries again.
					_instance = MgUnityHelper.CreateFromResources<AppSettings>(subPath, assetFullName, ".asset");
				}
			} catch {
				// Any exception during loading leaves a runtime-only instance with default field
				// values and no asset behind it.
				_instance = CreateInstance<AppSettings>();
			}
			return _instance;
		}
	}
	private static AppSettings _instance;

	#endregion
	#region External interface
	private const string appConfigFolderPath = "Assets/AppConfig/";
	const string assetName = "AppSettings";
	const string subPath = "Settings/";
	private static string assetNamePrefix
	{get{ return PrjSettings.GetAssetNameToActivePlatform(string.Empty); }}
	/// <summary>
	/// Built from assetName for the active platform, so each platform can load its own settings
	/// asset.
	/// </summary>
	public static string assetFullName
	{get{ return PrjSettings.GetAssetNameToActivePlatform(assetName); }}

	/// <summary>
	/// использовать при мультитач тестах для проектов без поддержки мультитач
	/// </summary>
	[InspectorCategory("Main")][InspectorHeader("Multi Touch")][InspectorMargin(12)]
	[InspectorDivider]
	[InspectorOrder(48.0)]
	[ShowInInspector]
	[InspectorTooltip("для поддержки проектов без мультитач")]
	public bool usingInputMT {get{ 
			// The platform settings object is fetched on the first read and kept, so later reads
			// use that same object even if the active platform changes.
			if(_prjActivePlatformSettings == null) _prjActivePlatformSettings = PrjSettings.instance.settings.activePlatformSettings;
			return _prjActivePlatformSettings.usingInputMT; }
	}

	/// <summary>
	/// активная исполняемая платформа
	/// </summary>
	[InspectorCategory("ACS")][InspectorCategory("Main")][InspectorCategory("DLC")]
	[InspectorHeader("Active Runtime Platform")][InspectorMargin(12)]
	[InspectorDivider]
	[InspectorOrder(49.0)]
	[ShowInInspector]
	public RuntimePlatform activePlatform
	{get{ return PrjSettings.instance.settings.activeRuntimePlatform; } }

	private PrjSettings.PrjPlatformSettings _prjActivePlatformSettings;

	#endregion
}
