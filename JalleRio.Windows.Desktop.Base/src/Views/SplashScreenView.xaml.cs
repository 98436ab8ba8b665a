/*
 * Splash window that takes its icon and title from the application in its constructor. When it is
 * given a data context implementing ISplashScreenViewModel, it copies the application title into
 * the model's display name. Data contexts of any other type are ignored.
 */
namespace JalleRio.Windows.Desktop.Views
{
    using System.Windows;
    using Core.ViewModels.Interfaces;
    using Desktop.Interfaces;
    using MahApps.Metro.Controls;

    public partial class SplashScreenView : MetroWindow
    {
        public SplashScreenView()
        {
            this.InitializeComponent();
            this.Icon = Application.Current.GetIcon();
            this.Title = Application.Current.GetTitle();
        }

        private void SplashScreen_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = this.DataContext as ISplashScreenViewModel;
            if (viewModel != null)
            {
                viewModel.DisplayName = Application.Current.GetTitle();
            }
        }
    }
}
