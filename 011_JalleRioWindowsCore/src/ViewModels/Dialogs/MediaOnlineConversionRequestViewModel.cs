using System;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Asks the user for permission to convert inserted media online.
    /// </summary>
    public class MediaOnlineConversionRequestViewModel : CommonDialogViewModel<AllowOnlineMediaConversionResult>
    {
        public MediaOnlineConversionRequestViewModel(ITranslationManager translationManager, ILocalizationManager localizationManager, Lid lid)
            : base(translationManager, localizationManager)
        {
            // The editor id passed in becomes the parent window of this dialog. Null leaves the
            // dialog unparented.
            ParentEditorWindowLid = lid;

            InitializeUI();
        }

        public override Lid ParentEditorWindowLid { get; }

        protected override void InitializeUI()
        {
            LargeImage = new Uri("../Assets/Images/Dialog/allowConversion.png", UriKind.Relative);
            IsLargeImageShaded = false;
            DialogTitle = translationManager.GetTranslation(Texts.AllowInsertMediaWithConversionTitle);

            FirstTextLine = translationManager.GetTranslation(Texts.AllowInsertMediaWithConversionTextLine1);
            SecondTextLine = translationManager.GetTranslation(Texts.AllowInsertMediaWithConversionTextLine2);

            IsDefaultButtonAvailable = true;
            DefaultButtonText = translationManager.GetTranslation(Texts.AllowButton);

            IsFallbackButtonAvailable = true;
            FallbackButtonText = translationManager.GetTranslation(Texts.CancelButton);
        }

        public override AllowOnlineMediaConversionResult CreateNewResult(CommonUserAction result)
        {
            // Conversion is allowed only through the Default (Allow) button. Cancel or closing the
            // dialog denies it.
            return new AllowOnlineMediaConversionResult { IsAllowed = result == CommonUserAction.Default };
        }
    }
}
