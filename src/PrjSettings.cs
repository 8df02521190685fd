/*
 * Loads project-wide settings from a ScriptableObject asset named PrjSettings under Settings/
 * through MgUnityHelper.CreateFromResources and caches it in a static instance. The settings hold
 * a brand plus one PrjPlatformSettings per RuntimePlatform. The entry for the platform reported by
 * MgUnityHelper.GetRuntimePlatform is created on first access as a copy of the default settings.
 * PrjPlatformSettings groups the app store and on/off switches for packages and debug modes, each
 * a serialized private field shown in the inspector through a public property.
 * GetAssetNameToActivePlatform joins a base name with the active platform and store to form a
 * per-platform asset name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Foundation;
using FullInspector;
using FullInspector.Enums;
using FullInspector.Modules;
using FullSerializer;

/// <summary>
/// Настройка параметров проекта.
/// </summary>
public class PrjSettings : ScriptableObject
{
    private const string assetName = "PrjSettings";
    private const string subPath = "Settings/";
    /// <summary>
    /// Cache for instance; it stays null until a load yields an object.
    /// </summary>
    private static PrjSettings _instance = null;
    //---------------------------------------------
    [Header("Параметры настройки проетка"), InspectorOrder(2)]
    public PrjSettingsContainer settings;

    //---------------------------------------------
    // Properties region
    public static PrjSettings instance {
        get {
            try {
                // If loading returns null without throwing, _instance stays null and the next
                // access tries again; an exception instead caches an empty instance made by
                // CreateInstance.
                if(_instance == null) {
                    _instance = MgUnityHelper.CreateFromResources<PrjSettings>(subPath, assetName);
                }
            } catch {
                _instance = ScriptableObject.CreateInstance<PrjSettings>();
            }

            return _instance;
        }
    }

    public static string GetAssetNameToActivePlatform(string assetName)
    {
        var ss = instance.settings;
        // Example: base name Config on Android with appStore Default gives Config_Android_Default.
        // Reading activePlatformSettings here can also add a platform entry as a side effect.
        return assetName + "_" + ss.activeRuntimePlatformStr + "_" + ss.activePlatformSettings.appStore; 
    }

    //---------------------------------------------
    // class PrjSettingsContainer
    /// <summary>
    /// Настройки активной платформы.
    /// </summary>
    [Serializable]
    public class PrjSettingsContainer : BaseObject
    {
        /// <summary>
        /// brand wraps the serialized _brand, so the inspector shows it through ShowInInspector at
        /// order 1.1.
        /// </summary>
        [InspectorOrder(1.1), ShowInInspector]
        public MageAppBrand brand {
            get {
                return _brand;
            }
            set {
                _brand = value;
            }
        }

        /// <summary>
        /// Платформа для просмотра.
        /// </summary>
        [InspectorOrder(1.2), ShowInInspector, NotSerialized]
        public RuntimePlatform activeRuntimePlatform {
            // Nothing is stored: the platform is re-read from MgUnityHelper.GetRuntimePlatform on
            // every access, and every platform lookup below follows whatever that helper reports.
            get {
                return MgUnityHelper.GetRuntimePlatform();
            }
        }

        /// <summary>
        /// Enum.GetName turns the platform value into its member name; for example,
        /// RuntimePlatform.Android becomes Android.
        /// </summary>
        [NotSerialized]
        public string activeRuntimePlatformStr {
            get {
                return Enum.GetName(typeof(RuntimePlatform), activeRuntimePlatform);
            }
        }

        /// <summary>
        /// One settings block per platform, filled lazily by activePlatformSettings, so a platform
        /// that was never accessed has no entry.
        /// </summary>
        [InspectorOrder(2), SerializeField, InspectorHidePrimary]
        private Dictionary<RuntimePlatform, PrjPlatformSettings> _platformSettings;

        /// <summary>
        /// Типы библиотек доступные для указанной платформы.
        /// </summary>
        [InspectorMargin(16), InspectorHeader("Platform dependency settings"), InspectorDivider]
        [ShowInInspector, InspectorOrder(2.1)]
        public PrjPlatformSettings activePlatformSettings {
            // Creates the dictionary on first use and adds a ShallowCopy of _defaultSettings for a
            // missing platform, so the returned object is always stored and edits to it persist
            // per platform. Later edits to _defaultSettings do not reach entries already created.
            get {
                var key = activeRuntimePlatform;
                if(_platformSettings == null) {
                    _platformSettings = new Dictionary<RuntimePlatform, PrjPlatformSettings>() {
                        {key, _defaultSettings.ShallowCopy()}
                    };
                }

                if(!_platformSettings.ContainsKey(key)) {
                    _platformSettings.Add(key, _defaultSettings.ShallowCopy());
                }

                return _platformSettings[key];
            }

            // Ensures the dictionary exists, seeding the active platform with a default copy,
            // before SafeSet stores value under that platform key.
            private set {
                var key = activeRuntimePlatform;
                if(_platformSettings == null) {
                    _platformSettings = new Dictionary<RuntimePlatform, PrjPlatformSettings>() {
                        {key, _defaultSettings.ShallowCopy()}
                    };
                }
                _platformSettings.SafeSet(key, value);

            }
        }
        /// <summary>
        /// Serialized value behind brand, MageAppBrand.MAGE when nothing was saved.
        /// </summary>
        [InspectorHidePrimary, SerializeField, InspectorOrder(1)]
        private MageAppBrand _brand = MageAppBrand.MAGE;

        /// <summary>
        /// Template for new platform entries; it is private and only ever copied, never returned.
        /// </summary>
        [InspectorHidePrimary, SerializeField, InspectorOrder(2.2), InspectorMargin(16)]
        private PrjPlatformSettings _defaultSettings = new PrjPlatformSettings();
    }

    //---------------------------------------------
    // class PrjPlatformSettings
    [Serializable]
    public class PrjPlatformSettings : BaseObject
    {
        /// <summary>
        /// MemberwiseClone copies each field; all fields shown are enums or bools, so the copy
        /// shares no state with its source.
        /// </summary>
        public PrjPlatformSettings ShallowCopy()
        {
            return (PrjPlatformSettings)this.MemberwiseClone();
        }

        /// <summary>
        /// Each setting below pairs a private serialized field with a public property that reads
        /// and writes it; the property's InspectorOrder sits just after the field's, as with 1 and
        /// 1.1.
        /// </summary>
        [InspectorHidePrimary, SerializeField, InspectorOrder(1)]
        private MageAppStore _appStore = MageAppStore.Default;
        [ShowInInspector, InspectorOrder(1.1)]
        public MageAppStore appStore {
            get {
                return _appStore;
            }

            set {
                _appStore = value;
            }
        }

        [InspectorHidePrimary, SerializeField, InspectorOrder(2)]
        private bool _usingUnityAnalytics = false;
        [ShowInInspector, InspectorOrder(2.1), InspectorMargin(4), InspectorHeader("Unity packages"), InspectorTooltip("MAGE_ANALYTICS - Включение/Отключение Unity Analytics")]
        public bool usingUnityAnalytics {
            get {
                return _usingUnityAnalytics;
            }

            set {
                _usingUnityAnalytics = value;
            }
        }

        /// <summary>
        /// One of four switches that default to true, along with usingPlayMaker, usingUni2d and
        /// usingPush; every other bool in this class defaults to false.
        /// </summary>
        [InspectorHidePrimary, SerializeField, InspectorOrder(3)]
        private bool _usingInputMT = true;
        [InspectorMargin(8), InspectorHeader("Mage packages"), InspectorTooltip("MAGE_MT - InputMT для поддержки мультитач в проектах без мультитач"), InspectorOrder(3.1), ShowInInspector]
        public bool usingInputMT {
            get {
                return _usingInputMT;
            }

            set {
                _usingInputMT = value;
            }
        }

        /// <summary>
        /// Starts the 3rd party packages header group; InspectorName sets the displayed label to
        /// using IAP.
        /// </summary>
        [InspectorHidePrimary, SerializeField, InspectorOrder(4)]
        private bool _usingIAP = false;
        /// <summary>
        /// Native IAP официального и CPI платежников.
        /// </summary>
        [InspectorMargin(8), InspectorHeader("3rd party packages"), InspectorOrder(4.1), ShowInInspector, InspectorName("using IAP")]
        public bool usingIAP {
            get {
                return _usingIAP;
            }

            set {
                _usingIAP = value;
            }
        }

        [InspectorHidePrimary, SerializeField, InspectorOrder(5)]
        private bool _usingPlayMaker = true;
        [InspectorOrder(5.1), ShowInInspector]
        public bool usingPlayMaker {
            get {
                return _usingPlayMaker;
            }

            set {
                _usingPlayMaker = value;
            }
        }

        [InspectorHidePrimary, SerializeField, InspectorOrder(6)]
        private bool _usingUni2d = true;
        [InspectorOrder(6.1), ShowInInspector]
        public bool usingUni2d {
            get {
                return _usingUni2d;
            }

            set {
                _usingUni2d = value;
            }
        }

        [InspectorHidePrimary, SerializeField, InspectorOrder(7)]
        private bool _usingPush = true;
        [InspectorOrder(7.1), ShowInInspector]
        public bool usingPush {
            get {
                return _usingPush;
            }

            set {
                _usingPush = value;
            }
        }

        /// <summary>
        /// Order 7.5 places it between the push switch at 7 and OBB at 8.
        /// </summary>
        [InspectorHidePrimary, SerializeField, InspectorOrder(7.5)]
        private bool _usingGalleryScreenshot = false;
        /// <summary>
        /// Native GallerScreenshot for Android.
        /// </summary>
        [InspectorOrder(7.51), ShowInInspector]
        public bool usingGalleryScreenshot {
            get {
                return _usingGalleryScreenshot;
            }

            set {
                _usingGalleryScreenshot = value;
            }
        }

        [InspectorHidePrimary, SerializeField, InspectorOrder(8)]
        private bool _usingOBB = false;
        /// <summary>
        /// Обязательные дополнительные данные (OBB).
        /// </summary>
        [InspectorOrder(8.1), ShowInInspector, InspectorName("using OBB")]
        public bool usingOBB {
            get {
                return _usingOBB;
            }

            set {
                _usingOBB = value;
            }
        }

        /// <summary>
        /// Opens the Debug settings group at order 20, leaving a gap after the package switches.
        /// </summary>
        [InspectorHidePrimary, SerializeField, InspectorOrder(20)]
        private bool _fileLog = false;
        [InspectorOrder(20.1), ShowInInspector, InspectorMargin(8), InspectorHeader("Debug settings"), InspectorTooltip("MAGE_FILE_LOG - запись сообщений unity console в файл Application.persistentDataPath/AppLogs.txt")]
        public bool fileLog {
            get {
                return _fileLog;
            }

            set {
                _fileLog = value;
            }
        }

        [SerializeField, InspectorHidePrimary, InspectorOrder(21)]
        private bool _mageDebug = false;

        [InspectorOrder(21.1), ShowInInspector, InspectorTooltip("MAGE_DEBUG - расширенный вывод сообщений в консоль")]
        public bool mageDebug {
            get {
                return _mageDebug;
            }

            set {
                _mageDebug = value;
            }
        }

        [InspectorHidePrimary, SerializeField, InspectorOrder(22)]
        private bool _IAPDebug = false;
        /// <summary>
        /// Имитация вызова Native IAP
        /// </summary>
        [InspectorOrder(22.1), ShowInInspector, InspectorName("IAP Debug"), InspectorTooltip("MAGE_IAP_DEBUG - тестовый режим для проверки IAP")]
        public bool IAPDebug {
            get {
                return _IAPDebug;
            }

            set {
                _IAPDebug = value;
            }
        }

        [SerializeField, InspectorHidePrimary, InspectorOrder(22)]
        private bool _DLCDebug = false;
        /// <summary>
        /// Имитация вызова активации DLC.
        /// </summary>
        [InspectorOrder(22.1), ShowInInspector, InspectorName("DLC Debug"), InspectorTooltip("MAGE_DLC_DEBUG - тестовый режим для проверки DLC")]
        public bool DLCDebug {
            get {
                return _DLCDebug;
            }

            set {
                _DLCDebug = value;
            }
        }

        /// <summary>
        /// Like the other debug switches it is off by default, so no test mode is active unless the
        /// asset enables it.
        /// </summary>
        [InspectorHidePrimary, SerializeField, InspectorOrder(23)]
        private bool _pushDebug = false;
        /// <summary>
        /// Имитация вызова Notificationregistering.shared(payload:).
        /// </summary>
        [InspectorOrder(23.1), ShowInInspector, InspectorTooltip("MAGE_PUSH_DEBUG - тестовый режим для проверки push notification")]
        public bool pushDebug {
            get {
                return _pushDebug;
            }

            set {
                _pushDebug = value;
            }
        }
    }
}
