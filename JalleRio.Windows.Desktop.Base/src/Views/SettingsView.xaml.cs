/*
 * Settings user control exposing a shared outer margin whose top equals the home view's menu item
 * height, with the other sides zero.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.Views
{
    public partial class SettingsView : UserControl
    {
        public static readonly Thickness SettingsViewOuterMargin = new Thickness { Top = HomeView.MenuItemHeight };

        public SettingsView()
        {
            this.InitializeComponent();
        }
    }
}
