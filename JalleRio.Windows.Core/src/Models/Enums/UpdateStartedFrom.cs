/*
 * Where an update started: main menu, settings page, or retry-install dialog.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum UpdateStartedFrom
    {
        MainMenu,

        SettingsPage,

        RetryInstallFromDialog,
    }
}
