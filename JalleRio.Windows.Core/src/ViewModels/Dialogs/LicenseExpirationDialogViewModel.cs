/*
 * Abstract license expiration prompt that drives IDialogDisplayer directly rather than acting as a
 * dialog view model. ShowDialogAsync shows a warning message box with a default button and a
 * cancel button, maps the outcome to a LicenseDialogUserAction and passes it to HandleResult,
 * which subclasses implement. The texts come from abstract members. HasOnlyOtherLicense switches
 * both the cancel label and what the default button means.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    public abstract class LicenseExpirationDialogViewModel : ILicenseExpirationDialogViewModel
    {
        private readonly IDialogDisplayer dialogDisplayer;
        /// <summary>
        /// Protected so that subclasses can build their abstract texts from the same localization
        /// source.
        /// </summary>
        protected readonly I18n i18n;

        public LicenseExpirationDialogViewModel(IDialogDisplayer dialogDisplayer, I18n i18n)
        {
            this.dialogDisplayer = dialogDisplayer;
            this.i18n = i18n;
        }

        public virtual string Email { get; set; }

        public virtual UserId UserId { get; set; }

        public bool HasOnlyOtherLicense { get; set; }

        public abstract void HandleResult(LicenseDialogUserAction licenseDialogUserAction);

        /// <summary>
        /// With only the other license, cancel is a plain cancel. Otherwise the cancel button is
        /// labelled as a login retry.
        /// </summary>
        public virtual I18nString CancelButtonText
        {
            get
            {
                if (HasOnlyOtherLicense)
                {
                    return i18n.CancelButton;
                }
                else
                {
                    return i18n.LicenseExpirationRetryLogin;
                }
            }
        }

        public abstract string AppTitle { get; }

        public abstract I18nString DefaultButtonText { get; }

        public abstract I18nString DialogTitle { get; }

        public abstract I18nString Description { get; }

        public abstract string OtherApplicationName { get; }

        public async Task ShowDialogAsync()
        {
            var button = new MessageBoxButton(DefaultButtonText, isDefault: true);
            // Text, buttons and warning image are all read from the virtual and abstract members
            // when the box is built. The await resumes once the user dismisses it.
            MessageBoxResult result = await dialogDisplayer.ShowMessageBoxAsync(Description, DialogTitle)
                .WithButton(button)
                .WithCancelButton(CancelButtonText)
                .WithWarningImage();
            
            LicenseDialogUserAction action = GetLicenseDialogUserAction(result);
            // HandleResult runs for every outcome, including None, so subclasses must handle the
            // cancel case.
            HandleResult(action);
        }

        /// <summary>
        /// Decision table: default chosen and HasOnlyOtherLicense false gives UpgradeLicense.
        /// Default chosen and HasOnlyOtherLicense true gives DownloadOtherApplication. Any result
        /// where the default was not selected gives None.
        /// </summary>
        public virtual LicenseDialogUserAction GetLicenseDialogUserAction(MessageBoxResult result)
        {
            if (result.IsDefaultSelected && !HasOnlyOtherLicense)
            {
                return LicenseDialogUserAction.UpgradeLicense;
            }
            else if (result.IsDefaultSelected && HasOnlyOtherLicense)
            {
                return LicenseDialogUserAction.DownloadOtherApplication;
            }
            else
            {
                return LicenseDialogUserAction.None;
            }
        }
    }
}
