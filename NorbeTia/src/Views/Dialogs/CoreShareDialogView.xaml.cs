using System.Windows;
using System.Windows.Controls;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using NorbeTia.ViewModels.Interfaces;

namespace NorbeTia.Views.Dialogs
{
    public partial class CoreShareDialogView : UserControl
    {
        public CoreShareDialogView()
        {
            InitializeComponent();
        }

        private void CopyUrlTextbox_GotFocus(object sender, RoutedEventArgs e)
        {
            CopyUrlTextbox.SelectAll();
        }

        /// <summary>
        /// The clicked button's privacy is applied with the selected copyright; the buttons follow
        /// SelectedOnlinePrivacy, so a rejected change checks the applied one again.
        /// </summary>
        private void PrivacyRadioButton_Click(object sender, RoutedEventArgs e)
        {
            var viewModel = (ICoreShareDialogViewModel)DataContext;
            // Each radio button's Tag must hold an OnlinePrivacyLevels value; the returned task is
            // not awaited, so the handler returns before the change completes.
            viewModel.ApplyNewPrivacyAndCopyright((OnlinePrivacyLevels)((RadioButton)sender).Tag, viewModel.SelectedCopyright).Forget();
        }

        /// <summary>
        /// ToggleCopyright is also not awaited.
        /// </summary>
        private void duplicateCheckbox_Click(object sender, RoutedEventArgs e)
        {
            ((ICoreShareDialogViewModel)DataContext).ToggleCopyright().Forget();
        }

        private void CopyLorvinoLinkButton_Click(object sender, RoutedEventArgs e)
        {
            ((ICoreShareDialogViewModel)DataContext).CopyLorvinoLink(true);
        }
    }
}
