/*
 * MEF-exported window manager that extends Caliburn.Micro's IWindowManager and
 * IChildWindowStatusMonitor. It exposes the main window and the IDs of opened windows, and it
 * looks up child windows by WindowId. It closes every window except the main one in bulk.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;

using Caliburn.Micro;

using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Platform;

namespace JalleRio.Windows.Desktop.Interfaces
{
    [InheritedExport]
    public interface ILorvinoWindowManager : IWindowManager, IChildWindowStatusMonitor
    {
        Window MainWindow { get; }

        IChildWindow GetChildWindow(WindowId id);

        /// <summary>
        /// This lookup takes a Lid rather than a WindowId and returns the editor-capable
        /// ILorvinoWindow.
        /// </summary>
        ILorvinoWindow GetLorvinoWindow(Lid lid);

        Window GetWindowById(WindowId id);

        void CloseAllNonMainWindows();

        IEnumerable<WindowId> OpenedWindowIds { get; }

        void BringMainWindowToFront();
    }
}
