// Stand-in for the device's native app utilities: which apps are installed, and opening one.
using System.Collections.Generic;

public static class SysUtilsProxy
{
    /// <summary>The apps on the device, set by the host.</summary>
    public static readonly HashSet<string> InstalledApps = new HashSet<string>();
    /// <summary>The apps opened, in order, for the host to read.</summary>
    public static readonly List<string> OpenedApps = new List<string>();

    public static bool AppIsInstalled(string uri) => InstalledApps.Contains(uri);
    public static void OpenApp(string uri) => OpenedApps.Add(uri);
}
