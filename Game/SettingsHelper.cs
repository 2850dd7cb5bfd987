/*
 * Exposes a read-only static bundle version string backed by a protected field that starts empty.
 */
using UnityEngine;

public class SettingsHelper
{
    // helpers
    protected static string m_bundleVersion = string.Empty;
    public static string BundleVersion
    {
        get
        {
            return m_bundleVersion;
        }
    }

    protected static void GetVersionInfo()
    {
    }
}
