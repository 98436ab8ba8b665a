/*
 * Shows the terms-of-use dialog and logs when it is displayed and when it is closed.
 * ShowDialogAsync builds a message box with the description text, a close button, a default
 * "what's new" button and a 64x64 icon taken from the subclass's TermsOfUseDialogIconUri, with
 * Escape disabled, and then awaits the result. Choosing the default button logs a click and opens
 * the desktop EULA before the closed event is logged.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    public abstract class TermsOfUseViewModel : ITermsOfUseDialogViewModel
    {
        private readonly IStructuredLogging structuredLogging;
        private readonly IUriNavigator uriNavigator;
        private readonly IDialogDisplayer dialogDisplayer;
        private readonly I18n i18n;

        /// <summary>
        /// Each subclass supplies the icon, which is read every time the dialog is built.
        /// </summary>
        public abstract Uri TermsOfUseDialogIconUri { get; }
        
        public TermsOfUseViewModel(IStructuredLogging structuredLogging, IUriNavigator uriNavigator, IDialogDisplayer dialogDisplayer, I18n i18n)
        {
            this.structuredLogging = structuredLogging;
            this.uriNavigator = uriNavigator;
            this.dialogDisplayer = dialogDisplayer;
            this.i18n = i18n;
        }

        public async Task ShowDialogAsync()
        {
            this.structuredLogging.Log(ActionLogFieldValues.Displayed, ObjectLogFieldValues.TermsOfUseDialog, TriggerLogFieldValues.AppEvent);

            var result = await this.dialogDisplayer.ShowMessageBoxAsync(i18n.TermsOfUseDialogDescription, null)
               .WithCloseButton(i18n)
               .WithButton(new MessageBoxButton(i18n.TermsOfUseDialogWhatsNew, isDefault: true))
               .WithImage(new MessageBoxImage(TermsOfUseDialogIconUri, 64, 64))
               .WithEscDisabled();

            // Any other way out, such as the close button, skips navigation but still reaches the
            // closed log below.
            if(result.IsDefaultSelected)
            {
                this.structuredLogging.Log(ActionLogFieldValues.Click, ObjectLogFieldValues.TermsOfUseDialog_seeWhatsNew, TriggerLogFieldValues.Button);

                // The outcome of this call is not checked; the closed event is logged either way.
                this.uriNavigator.TryNavigateToDesktopEULA();
            }

            this.structuredLogging.Log(ActionLogFieldValues.Closed, ObjectLogFieldValues.TermsOfUseDialog, TriggerLogFieldValues.AppEvent);
        }
    }
}
