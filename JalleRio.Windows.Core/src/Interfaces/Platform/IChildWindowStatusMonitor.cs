using System;
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Platform;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    /// <summary>
    /// Tracks editor and child windows; editors are keyed by Lid and other windows by WindowId.
    /// </summary>
    [InheritedExport]
    public interface IChildWindowStatusMonitor
    {
        /// <summary>
        /// Notifies about the start of creating of the editor
        /// </summary>
        IObservable<Lid> EditorCreationStarted { get; }

        /// <summary>
        /// Notifies about the opening of child windows
        /// </summary>
        IObservable<WindowId> ChildWindowOpened { get; }

        /// <summary>
        /// Notifies about the closing of child windows
        /// </summary>
        IObservable<WindowId> ChildWindowClosed { get; }

        /// <summary>
        /// Snapshot of the window state; subscribe to the streams above to be told of changes.
        /// </summary>
        bool IsAnyChildWindowOpened { get; }

        bool IsEditorOpened(Lid lid);
    }
}
