/*
 * Several small dialog view models built on CommonDialogViewModel. Each one fixes its parent
 * window, images, texts and buttons in the constructor, and maps the user's action to a result in
 * CreateNewResult. SaveLorvinoDialogViewModel is a modeless dialog without the standard buttons;
 * it forwards the user's choice to the editor view model. The others are message dialogs: a
 * browser message warning, an offline notice for media conversion, and two prompts about an older
 * lorvino, each returning the action the user picked.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    public class SaveLorvinoDialogViewModel : CommonDialogViewModel<DialogResult>
    {
        private readonly IEditorViewModel editorViewModel;

        public IEditorViewModel EditorViewModel => editorViewModel;

        /// <summary>
        /// With the null-conditional, a descriptor that is null passes a null Lid to
        /// CreateLorvinoWindowId.
        /// </summary>
        public override WindowId ParentWindowId => WindowId.CreateLorvinoWindowId(editorViewModel.LorvinoDescriptor?.Lid);

        public SaveLorvinoDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper, IEditorViewModel editorViewModel)
            : base(localizableViewModelHelper)
        {
            this.editorViewModel = editorViewModel;
            // Both standard buttons are hidden. The user answers through CloseAnyway,
            // GoBackToEditor or RetrySave instead.
            IsDefaultButtonAvailable = false;
            IsFallbackButtonAvailable = false;
        }

        public override DialogResult CreateNewResult(CommonUserAction userAction)
        {
            // The chosen action is ignored. The result carries only whether the dialog was closed
            // from the keyboard.
            return new DialogResult
            {
                IsDialogClosedUsingTheKeyboard = IsDialogClosedUsingTheKeyboard
            };
        }

        public void CloseAnyway()
        {
            // The dialog is closed before the editor is told to close without saving.
            Close();
            editorViewModel.CloseAnyway();
        }

        public virtual void GoBackToEditor()
        {
            // As in CloseAnyway, Close runs first and then the editor is sent back to editing.
            Close();
            editorViewModel.GoBackToEditor();
        }

        public virtual void RetrySave()
        {
            // Unlike the other two actions, this does not call Close, so the dialog stays up while
            // the editor retries the save.
            editorViewModel.RetrySave();
        }

        public override bool IsModeless => true;
    }

    public class CefBrowserMessageViewModel : CommonDialogViewModel<DialogResult>
    {
        private readonly string message;

        public override WindowId ParentWindowId { get; }

        public CefBrowserMessageViewModel(ILocalizableViewModelHelper localizableViewModelHelper, I18n i18n, WindowId windowId, string message)
            : base(localizableViewModelHelper)
        {
            ParentWindowId = windowId;
            this.message = message;

            LargeImage = CommonResources.DialogWarningIcon;
            IsLargeImageShaded = false;
            DialogTitle = i18n.Warning;
            // The caller's raw text is wrapped as an I18nString so it can fill the first text
            // line. SecondTextLine is cleared below, so only this line shows.
            FirstTextLine = message.ToStaticI18nString();
            SecondTextLine = null;
            IsDefaultButtonAvailable = true;
            DefaultButtonText = i18n.Close;
            IsFallbackButtonAvailable = false;
        }

        /// <summary>
        /// Every action, including cancel, yields the same empty result. This dialog only informs
        /// the user.
        /// </summary>
        public override DialogResult CreateNewResult(CommonUserAction result)
        {
            return new DialogResult();
        }
    }

    public class MediaOnlineConversionOfflineErrorViewModel : CommonDialogViewModel<DialogResult>
    {
        public override WindowId ParentWindowId { get; }

        public MediaOnlineConversionOfflineErrorViewModel(ILocalizableViewModelHelper localizableViewModelHelper, I18n i18n, Lid lid)
            : base(localizableViewModelHelper)
        {
            // Anchors the notice to the window of the lorvino identified by lid.
            ParentWindowId = WindowId.CreateLorvinoWindowId(lid);

            LargeImage = CommonResources.OfflineCheckConnection;
            IsLargeImageShaded = false;
            DialogTitle = i18n.MediaWithConversionInsertOfflineTitle;
            FirstTextLine = i18n.MediaWithConversionInsertOfflineMessage;
            IsDefaultButtonAvailable = true;
            DefaultButtonText = i18n.OK;
            IsFallbackButtonAvailable = false;
        }

        public override DialogResult CreateNewResult(CommonUserAction result)
        {
            return new DialogResult();
        }
    }

    public class OldLorvinoInOnlineViewerDialogViewModel : CommonDialogViewModel<OldLorvinoOnlineViewerDialogResult>
    {
        private readonly LorvinoDescriptor lorvinoDescriptor;

        public System.Uri ThumbnailUri { get; private set; }

        public override WindowId ParentWindowId { get; }

        public OldLorvinoInOnlineViewerDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper, I18n i18n, LorvinoDescriptor lorvinoDescriptor, System.Uri thumbnailUri)
            : base(localizableViewModelHelper)
        {
            this.lorvinoDescriptor = lorvinoDescriptor;
            ThumbnailUri = thumbnailUri;
            ParentWindowId = WindowId.CreateLorvinoWindowId(lorvinoDescriptor.Lid);

            // The lorvino's thumbnail serves as the large image, shown unshaded.
            LargeImage = ThumbnailUri;
            IsLargeImageShaded = false;
            DialogTitle = i18n.ViewerLorvinoHasNewVersionTitle;
            FirstTextLine = i18n.ViewerLorvinoHasNewVersionFirstLine;
            SecondTextLine = i18n.ViewerLorvinoHasNewVersionSecondLine;

            IsDefaultButtonAvailable = true;
            DefaultButtonText = i18n.PresentDownloadedVersion;

            IsFallbackButtonAvailable = true;
            FallbackButtonText = i18n.DownloadNewVersion;
        }

        /// <summary>
        /// Maps the buttons to actions: Default ("present downloaded version") gives
        /// OpenOldLorvino, Fallback ("download new version") gives DownloadNewerVersion, and Cancel
        /// gives Cancel. Any other CommonUserAction value throws NotImplementedException.
        /// </summary>
        public override OldLorvinoOnlineViewerDialogResult CreateNewResult(CommonUserAction dialogResult)
        {
            OpenOldLorvinoAction action;
            switch (dialogResult)
            {
                case CommonUserAction.Default:
                    action = OpenOldLorvinoAction.OpenOldLorvino;
                    break;
                case CommonUserAction.Fallback:
                    action = OpenOldLorvinoAction.DownloadNewerVersion;
                    break;
                case CommonUserAction.Cancel:
                    action = OpenOldLorvinoAction.Cancel;
                    break;
                default:
                    throw new System.NotImplementedException($"CommonDialogResult.{dialogResult} is not handled properly in {GetType()}");
            }

            return new OldLorvinoOnlineViewerDialogResult
            {
                SelectedAction = action
            };
        }
    }

    public class OldLorvinoInOfflineEditorDialogViewModel : CommonDialogViewModel<OldLorvinoOfflineEditorDialogResult>
    {
        public LorvinoDescriptor LorvinoDescriptor { get; private set; }

        public System.Uri ThumbnailUri { get; private set; }

        public override WindowId ParentWindowId { get; }

        public OldLorvinoInOfflineEditorDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper, I18n i18n, LorvinoDescriptor lorvinoDescriptor, System.Uri thumbnailUri)
            : base(localizableViewModelHelper)
        {
            LorvinoDescriptor = lorvinoDescriptor;
            ThumbnailUri = thumbnailUri;
            ParentWindowId = WindowId.CreateLorvinoWindowId(LorvinoDescriptor.Lid);

            LargeImage = ThumbnailUri;
            // The thumbnail is shaded and overlaid with a crossed-cloud small image to signal the
            // failed download.
            IsLargeImageShaded = true;
            SmallImage = CommonResources.DialogCrossedCloud;
            DialogTitle = i18n.ShowDownloadFailedOlderVersionAvailableDialogTitle;
            FirstTextLine = i18n.ShowDownloadFailedOlderVersionAvailableDialogFirstLine(LorvinoDescriptor.Title);
            SecondTextLine = i18n.ShowDownloadFailedOlderVersionAvailableDialogSecondLine;

            IsDefaultButtonAvailable = true;
            DefaultButtonText = i18n.Open;

            IsFallbackButtonAvailable = true;
            FallbackButtonText = i18n.CancelButton;
        }

        public override OldLorvinoOfflineEditorDialogResult CreateNewResult(CommonUserAction dialogResult)
        {
            // Only Default (the Open button) gives true. Fallback, which is labelled as cancel,
            // and Cancel both give false.
            return new OldLorvinoOfflineEditorDialogResult
            {
                IsDisplayingOldLorvino = dialogResult == CommonUserAction.Default
            };
        }
    }
}
