/*
 * Contract for watching editor windows: streams for when creation starts, when an editor opens and
 * when it closes, plus checks for any open editor or for one by Lid.
 */
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
	using System;

	public interface IEditorStatusMonitor 
	{
        IObservable<string> EditorCreationStarted { get; }
        IObservable<string> EditorOpened { get; }
        IObservable<EditorClosedArgs> EditorClosed { get; }
        bool IsAnyEditorOpened { get; }
        bool IsEditorOpened(Lid lid);
    }
}
