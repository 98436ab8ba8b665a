/*
 * Code-behind for a presentation card whose view model arrives as DataContext. A double click
 * opens the presentation through an ILorvinoOpener resolved from Caliburn.Micro's IoC, and the
 * download buttons start a sync. Context menus, from a right click or from a drop-down button, run
 * through ContextMenuShown. It flags the view model as having a visible menu, gives the menu the
 * card's view model and positions it. The matching Closed handler clears the flag again.
 */
namespace JalleRio.Windows.Desktop.UserControls
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;

    using Caliburn.Micro;
    using MahApps.Metro.Controls;

    using JalleRio.Windows.Common.Utils;
    using JalleRio.Windows.Core.Interfaces;
    using JalleRio.Windows.Core.Interfaces.Lorvino;
    using JalleRio.Windows.Core.ViewModels;

    /// <summary>
    /// Interaction logic for LorvinoCard.xaml
    /// </summary>
    public partial class LorvinoCard
    {
        #region constructor
        public LorvinoCard()
        {
            this.InitializeComponent();
        }
        #endregion

        #region public properties
        /// <summary>
        /// Write-only: the value goes straight to the image element, and nothing on the card keeps
        /// it.
        /// </summary>
        public ImageSource ThumbnailImage
        {
            set { this.LorvinoCardImage.Source = value; }
        }
        #endregion

        #region protected properties
        /// <summary>
        /// Null when the DataContext is not an ILorvinoCardViewModel, which is why every use goes
        /// through ?.
        /// </summary>
        protected ILorvinoCardViewModel ViewModel
        {
            get { return this.DataContext as ILorvinoCardViewModel; }
        }

        /// <summary>
        /// Both durations wrap the view model's constants, so view animations use the same timing
        /// as the view model.
        /// </summary>
        public static readonly Duration FadeOutAnimationDuration = new Duration(LorvinoCardViewModel.FadeOutAnimationDuration);
        public static readonly Duration FadeInAnimationDuration = new Duration(LorvinoCardViewModel.FadeInAnimationDuration);
        #endregion

        #region event handlers
        /// <summary>
        /// A right click on a drop-down button simulates a click on it, so the button's drop-down
        /// opens in place of a context menu. Any other element shows its own ContextMenu through
        /// ContextMenuShown.
        /// </summary>
        private void NormalContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            var more = sender as DropDownButton;
            if (more != null)
            {
                more.PerformClick();
            }
            else if (sender is FrameworkElement fe)
            {
                this.ContextMenuShown(fe, fe.ContextMenu);
            }

            // Marking the event handled stops WPF's default context menu opening in every branch,
            // since ContextMenuShown opens the menu itself.
            e.Handled = true;
        }

        /// <summary>
        /// Both download buttons of the notification bar start a priority download of the card's
        /// presentation.
        /// </summary>
        private void DownloadButtonClick(object sender, RoutedEventArgs e)
        {
            (this.ViewModel as LorvinoCardViewModel)?.SynchorizeLorvinoAsync().Forget();
        }

        /// <summary>
        /// A double click opens the card's presentation; the opener is taken from the container
        /// when the card is clicked.
        /// </summary>
        private void LorvinoCardMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The view model is passed even when null, which happens when the DataContext is not
            // an ILorvinoCardViewModel.
            IoC.Get<ILorvinoOpener>().OpenLorvinoCard(this.ViewModel);
        }

        private void ContextMenuClosed(object sender, RoutedEventArgs e)
        {
            ((ContextMenu)sender).Closed -= this.ContextMenuClosed;
            this.ViewModel?.SetContextMenuVisible(false);
        }

        /// <summary>
        /// For a drop-down button the menu shown is its DropDown, not its ContextMenu.
        /// </summary>
        private void DropDownContextMenuOpening(object sender, EventArgs e)
        {
            if (sender is DropDownButton dropDownButton)
            {
                this.ContextMenuShown(dropDownButton, dropDownButton.DropDown);
            }
        }

        private void ContextMenuShown(FrameworkElement sender, ContextMenu contextMenu)
        {
            // With no menu the view model is not flagged visible, so no Closed handler is needed
            // to reset it.
            if (contextMenu == null)
            {
                return;
            }

            this.ViewModel?.SetContextMenuVisible(true);
            contextMenu.Closed += this.ContextMenuClosed;

            // Context menus live in their own popup tree and do not inherit the card's
            // DataContext, so their bindings need it set here.
            contextMenu.DataContext = this.ViewModel;

            if (sender is DropDownButton dropDownButton)
            {
                // This branch only positions the menu below the button and does not set IsOpen.
                contextMenu.PlacementTarget = dropDownButton;
                contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            }
            else
            {
                var popup = contextMenu.Parent as System.Windows.Controls.Primitives.Popup;
                if (popup != null)
                {
                    // Turning off the popup animation makes a right-click menu appear at once.
                    popup.PopupAnimation = System.Windows.Controls.Primitives.PopupAnimation.None;
                }

                contextMenu.PlacementTarget = sender;
                contextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.MousePoint;
                // The menu opens at the mouse pointer over the clicked element.
                contextMenu.IsOpen = true;
            }
        }
        #endregion
    }
}
