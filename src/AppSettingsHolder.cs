/*
 * Holds an AppSettings reference for the inspector and, in Awake after the base call, falls back
 * to AppSettings.instance when none is assigned.
 */
using UnityEngine;

using Foundation;
using Foundation.Tasks;
using FullInspector;

public class AppSettingsHolder : BaseBehavior<FullSerializerSerializer>
{
    [InspectorTooltip("Ассет для настройки параметров приложения")]
    public AppSettings appSettings;

    protected override void Awake()
    {
        base.Awake();

        if(appSettings == null) {
            appSettings = AppSettings.instance;
        }
    }
}
