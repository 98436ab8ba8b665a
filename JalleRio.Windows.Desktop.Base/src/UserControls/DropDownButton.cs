using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace JalleRio.Windows.Desktop.UserControls
{
    /// <summary>
    /// A toggle button that opens the DropDown context menu on click. IsChecked mirrors whether the
    /// menu is open, and DropDown must be set before the first click.
    /// </summary>
    public class DropDownButton : ToggleButton
    {
        private bool popupClosed = true;
        private DateTime lastCloseTime;

        public static readonly DependencyProperty DropDownProperty = DependencyProperty.Register("DropDown",
            typeof(ContextMenu), typeof(DropDownButton), new UIPropertyMetadata(DropDownChanged));

        /// <summary>
        /// A click within 200 ms of the menu closing is ignored, so the click that dismissed the
        /// menu does not reopen it straight away.
        /// </summary>
        private static readonly TimeSpan IgnoreClickAfterPopupCloseTime = TimeSpan.FromMilliseconds(200);


        public event EventHandler DropDownOpening;
        public event EventHandler DropDownClosed;

        public ContextMenu DropDown
        {
            get { return (ContextMenu) GetValue(DropDownProperty); }
            set { SetValue(DropDownProperty, value); }
        }

        private static void DropDownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as DropDownButton)?.SetDropDown(e.NewValue as ContextMenu);
        }

        private void SetDropDown(ContextMenu contextMenu)
        {
            if (contextMenu != null)
            {
                // PlacementTarget is set here so the menu positions itself against this button
                // rather than the mouse.
                DropDown = contextMenu;
                DropDown.PlacementTarget = this;
            }
        }

        private void popup_Opened(object sender, EventArgs e)
        {
            popupClosed = false;
        }

        private void popup_Closed(object sender, EventArgs e)
        {
            popupClosed = true;

            // Reset the DropDownButton's IsChecked property
            // so that we are prepared for the next popup opening.
            IsChecked = false;

            // Now that the popup is closed, unwire the event handlers.
            DropDown.Opened -= popup_Opened;
            DropDown.Closed -= popup_Closed;

            DropDownClosed?.Invoke(this, EventArgs.Empty);
            // Recorded after DropDownClosed runs; OnClick reads it for the 200 ms guard.
            lastCloseTime = DateTime.Now;
        }

        public void PerformClick()
        {
            OnClick();
        }

        protected override void OnClick()
        {
            if (DateTime.Now - lastCloseTime < IgnoreClickAfterPopupCloseTime)
            {
                return;
            }

            base.OnClick();

            // If the popup is currently closed, hook its Opened and Closed events.
            if (popupClosed)
            {
                // Handlers are attached only while the menu is open and removed in popup_Closed,
                // so they never pile up over repeated openings.
                DropDown.Opened += popup_Opened;
                DropDown.Closed += popup_Closed;

                DropDownOpening?.Invoke(this, EventArgs.Empty);
            }

            // When the ToggleButton is pressed, assume a dropdown
            // will be dropped and toggle its checked state.
            IsChecked = popupClosed;

            // popupClosed is still true here, because Opened has not fired yet, so this opens the
            // menu; when the menu is already open the same line closes it.
            DropDown.IsOpen = popupClosed;
        }
    }
}
