/*
 * Extends IChildWindow with an editor view model and with full-screen, content focus and
 * secondary-screen controls for the window.
 */
using System.Windows;

using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Desktop.Interfaces
{
    public interface ILorvinoWindow : IChildWindow
    {
        IEditorViewModel EditorViewModel { get; }

        void ShowInFullScreen();

        void ExitFullScreen();

        void FocusOnContent();

        void EnterFullScreen(bool toFullSceen);

        void MoveToSecondaryScreenIfNeeded();
    }
}
