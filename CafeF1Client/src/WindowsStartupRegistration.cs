/*
 * Stores the user's start-with-Windows choice as a DWORD under a per-user registry key and mirrors
 * it with a Startup-folder shortcut that launches the exe with --background. Every method returns
 * false or does nothing on other operating systems. Shortcuts are created or removed only when
 * Velopack reports an installed version, so the registry flag can change without any shortcut
 * being made.
 */
using Microsoft.Win32;
using Velopack.Locators;
using Velopack.Windows;

namespace Cafe.F1.Client;

internal static class WindowsStartupRegistration
{
    private const string SettingsKey = @"Software\FenraDex\F1 Client";
    private const string SettingsValueName = "StartWithWindows";

    public static bool IsConfigured()
    {
        if (!OperatingSystem.IsWindows())
        {
            return false;
        }

        using var key = Registry.CurrentUser.OpenSubKey(SettingsKey);
        // A stored 0 still counts as configured here, because only the value's presence is
        // checked.
        return key?.GetValue(SettingsValueName) is not null;
    }

    public static bool IsEnabled()
    {
        if (!OperatingSystem.IsWindows())
        {
            return false;
        }

        using var key = Registry.CurrentUser.OpenSubKey(SettingsKey);
        // Only a DWORD equal to 1 reads as enabled; a string "1" or any other kind reads as
        // disabled.
        return key?.GetValue(SettingsValueName) is int value && value == 1;
    }

    public static void SetEnabled(bool enabled)
    {
        if (!OperatingSystem.IsWindows())
        {
            return;
        }

        using var key = Registry.CurrentUser.CreateSubKey(SettingsKey, writable: true)
            ?? throw new InvalidOperationException("Windows startup settings are unavailable.");
        key.SetValue(SettingsValueName, enabled ? 1 : 0, RegistryValueKind.DWord);
        if (enabled)
        {
            // Without an installed version, only the flag is saved.
            if (VelopackLocator.Current.CurrentlyInstalledVersion is null)
            {
                return;
            }

            new Shortcuts().CreateShortcut(
                "FenraDex.F1.Client.exe",
                ShortcutLocation.Startup,
                false,
                "--background",
                null);
            return;
        }

        RemoveStartupEntry();
    }

    public static void RemoveStartupEntry()
    {
        if (!OperatingSystem.IsWindows())
        {
            return;
        }

        if (VelopackLocator.Current.CurrentlyInstalledVersion is null)
        {
            return;
        }

        new Shortcuts().RemoveShortcutForThisExe(ShortcutLocation.Startup);
    }
}
