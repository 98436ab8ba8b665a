using System.Windows;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;
using JalleRio.Windows.Desktop.Utils.UI;

namespace JalleRio.Windows.Desktop.Views
{
    /// <summary>
    /// The window of one presentation: it is found by the window id of its view model, and a
    /// presentation started in present mode opens on the first secondary screen when there is one.
    /// </summary>
    public abstract class LorvinoWindowBase : BrowserContainerWindow, ILorvinoWindow
    {
        private readonly ILorvinoViewModel lorvinoViewModel;

        protected LorvinoWindowBase(ILorvinoViewModel lorvinoViewModel)
        {
            this.lorvinoViewModel = lorvinoViewModel;
        }

        public IEditorViewModel EditorViewModel => lorvinoViewModel as IEditorViewModel;

        public WindowId Id => (lorvinoViewModel as IChildViewModel)?.WindowId;

        public Window Window => this;

        public void MoveToSecondaryScreenIfNeeded()
        {
            var secondaryScreen = ScreenHelper.GetFirstSecondaryScreen();
            if (EditorViewModel == null || !EditorViewModel.IsStartedInPresentMode || secondaryScreen == null)
            {
                return;
            }

            var position = ScreenHelper.GetCenterScreenPosition(secondaryScreen, ActualWidth, ActualHeight);
            Left = position.X;
            Top = position.Y;
        }
    }
}
