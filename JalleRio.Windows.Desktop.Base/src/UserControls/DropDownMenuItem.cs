/*
 * A menu item that opens and closes a context menu on alternate clicks, and stays checked while
 * that menu is open. Setting DropDown runs DropDownChanged, which hands the new menu to
 * ListenToDropDown. That method places the menu on this item and subscribes to its Opened and
 * Closed events, which keep popupClosed up to date. OnClick reads popupClosed to decide whether
 * the click opens or closes the menu.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.UserControls
{
    public class DropDownMenuItem : MenuItem
    {
        public static readonly DependencyProperty DropDownProperty =
            DependencyProperty.Register(nameof(DropDown), typeof(ContextMenu), typeof(DropDownMenuItem),
                new UIPropertyMetadata(DropDownChanged));

        private ContextMenu dropDownContextMenu;
        /// <summary>
        /// Starts true, so the first click opens the menu.
        /// </summary>
        private bool popupClosed = true;

        public DropDownMenuItem()
        {
            IsCheckable = true;
            IsChecked = false;
        }

        public ContextMenu DropDown
        {
            get { return (ContextMenu)GetValue(DropDownProperty); }
            set { SetValue(DropDownProperty, value); }
        }

        private static void DropDownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var menuItem = d as DropDownMenuItem;
            if (menuItem != null)
            {
                menuItem.ListenToDropDown(e.NewValue as ContextMenu);
            }
        }

        private void ListenToDropDown(ContextMenu contextMenu)
        {
            dropDownContextMenu = contextMenu;
            if (dropDownContextMenu == null)
            {
                return;
            }
            dropDownContextMenu.PlacementTarget = this;
            dropDownContextMenu.Opened += popup_Opened;
            dropDownContextMenu.Closed += popup_Closed;
        }

        private void popup_Opened(object sender, EventArgs e)
        {
            popupClosed = false;
        }

        private void popup_Closed(object sender, EventArgs e)
        {
            // Any close, for example a click outside the menu or choosing an entry, unchecks the
            // item. This keeps the checked state in step with the menu.
            popupClosed = true;
            IsChecked = false;
        }

        protected override void OnClick()
        {
            base.OnClick();
            // Because the item is checkable, base.OnClick has just toggled IsChecked, and this
            // line overwrites that toggle. When the menu is closed, a click checks the item and
            // opens the menu, and Opened then sets the flag false. The next click unchecks the
            // item and closes the menu.
            IsChecked = popupClosed;
            dropDownContextMenu.IsOpen = popupClosed;
        }
    }
}
