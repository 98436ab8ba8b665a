/*
 * Asks the user to allow inserting media with conversion, filling the common dialog's image, texts
 * and allow/cancel buttons once in the constructor. The dialog is tied to the window of the
 * Lorvino given by lid. CreateNewResult maps the default button to IsAllowed true.
 */
using System;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    public class MediaOnlineConversionRequestViewModel : CommonDialogViewModel<AllowOnlineMediaConversionResult>
    {
        private readonly I18n i18n;

        public MediaOnlineConversionRequestViewModel(ILocalizableViewModelHelper localizableViewModelHelper, I18n i18n, Lid lid)
            : base(localizableViewModelHelper)
        {
            this.i18n = i18n;
            // Computed once here from lid and stored as is; there is no fallback to the main
            // window as some other dialogs have.
            ParentWindowId = WindowId.CreateLorvinoWindowId(lid);

            InitializeUI();
        }

        public override WindowId ParentWindowId { get; }

        private void InitializeUI()
        {
            LargeImage = new Uri("../Assets/Images/Dialog/allowConversion.png", UriKind.Relative);
            IsLargeImageShaded = false;
            DialogTitle = i18n.AllowInsertMediaWithConversionTitle;

            FirstTextLine = i18n.AllowInsertMediaWithConversionTextLine1;
            SecondTextLine = i18n.AllowInsertMediaWithConversionTextLine2;

            IsDefaultButtonAvailable = true;
            DefaultButtonText = i18n.AllowButton;

            IsFallbackButtonAvailable = true;
            FallbackButtonText = i18n.CancelButton;
        }

        public override AllowOnlineMediaConversionResult CreateNewResult(CommonUserAction result)
        {
            // Fallback, cancel or any other action leaves IsAllowed false.
            return new AllowOnlineMediaConversionResult { IsAllowed = result == CommonUserAction.Default };
        }
    }
}
