/*
 * Exposes the open update download window and the open updater window; each is null when no such
 * window is open.
 */
using System.Windows;
using JalleRio.Windows.Desktop.Interfaces;

namespace NorbeTia.Interfaces
{
    public interface ICoreLorvinoWindowManager : ILorvinoWindowManager
    {
        Window GetDownloadUpdateWindow();

        Window GetUpdaterWindow();
    }
}
