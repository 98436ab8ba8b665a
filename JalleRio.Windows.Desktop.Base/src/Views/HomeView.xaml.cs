/*
 * Holds layout constants for the home view's sidebar, folder items, menus and settings context
 * menu, some of them derived from SidebarClosedWidth.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.Views
{
    public class HomeView : UserControl
    {
        public const double SidebarMaxWidth = 255;
        public const double FolderItemMaxWidth = 210;
        public static readonly Thickness SidebarSeparatorMargin = new Thickness { Left = 13, Right = 11 };
        public static readonly double SidebarClosedWidth = 46;
        /// <summary>
        /// Content starts to the right of the closed sidebar, with a left margin of 46.
        /// </summary>
        public static readonly Thickness DefaultContentViewModelMargin = new Thickness { Left = SidebarClosedWidth };
        public static readonly double MenuItemHeight = 46;
        public static readonly double MenuItemSeparatorHeight = 28;
        /// <summary>
        /// Example: 46 - 5 = 41.
        /// </summary>
        public static readonly double SettingsContextMenuHorizontalOffset = SidebarClosedWidth - 5;
        public static readonly double SettingsContextMenuVerticalOffset = -75;
    }
}
