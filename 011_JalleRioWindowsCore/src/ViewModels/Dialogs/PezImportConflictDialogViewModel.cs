using System;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Asked when an imported file is already present; the default reopens the existing copy and
    /// the fallback imports a second one.
    /// </summary>
    public class PezImportConflictDialogViewModel : CommonDialogViewModel<PezImportConflictDialogResult>
    {
        public PezImportConflictDialogViewModel(ITranslationManager translationManager, ILocalizationManager localizationManager, Uri thumbnailUri)
            : base(translationManager, localizationManager)
        {
            ThumbnailUri = thumbnailUri;

            InitializeUI();
        }

        public Uri ThumbnailUri { get; private set; }

        public override Lid ParentEditorWindowLid => null;

        protected override void InitializeUI()
        {
            LargeImage = ThumbnailUri;
            IsLargeImageShaded = false;
            DialogTitle = translationManager.GetTranslation("ImportConflictDialogTitle");
            FirstTextLine = translationManager.GetTranslation("ImportConflictDialogTextFirstLine");
            SecondTextLine = translationManager.GetTranslation("ImportConflictDialogTextSecondLine");

            IsDefaultButtonAvailable = true;
            DefaultButtonText = translationManager.GetTranslation("ImportConflictDialogOpenButton");
            IsFallbackButtonAvailable = true;
            FallbackButtonText = translationManager.GetTranslation("ImportConflictDialogImportButton");
        }

        /// <summary>
        /// The fallback here is import as new rather than cancel, so closing the dialog is the only
        /// way to do neither.
        /// </summary>
        public override PezImportConflictDialogResult CreateNewResult(CommonUserAction dialogResult)
        {
            PezImportConflictAction action;
            switch (dialogResult)
            {
                case CommonUserAction.Default:
                    action = PezImportConflictAction.OpenExisting;
                    break;
                case CommonUserAction.Fallback:
                    action = PezImportConflictAction.ImportAsNew;
                    break;
                case CommonUserAction.Cancel:
                    action = PezImportConflictAction.Cancel;
                    break;
                default:
                    throw new NotImplementedException(String.Format("CommonDialogResult.{0} is not handled properly in {1}", dialogResult, GetType()));
            }

            return new PezImportConflictDialogResult { SelectedAction = action };
        }
    }
}
