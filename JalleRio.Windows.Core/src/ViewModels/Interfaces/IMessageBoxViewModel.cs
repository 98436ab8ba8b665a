using System;
using System.ComponentModel.Composition;
using Caliburn.Micro;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// View model of a message box.
    /// </summary>
    [InheritedExport]
    public interface IMessageBoxViewModel: IDialogViewModelBaseWithResult<MessageBoxResult>
    {
        /// <summary>
        /// Title of the message box.
        /// </summary>
        I18nString Title { get; }

        /// <summary>
        /// Text of the message box.
        /// </summary>
        I18nString Text { get; }

        /// <summary>
        /// Location of the image in the message box.
        /// </summary>
        Uri ImageUri { get; }

        /// <summary>
        /// Custom image width to be used.
        /// </summary>
        double ImageWidth { get; }

        /// <summary>
        /// Custom image height to be used.
        /// </summary>
        double ImageHeight { get; }

        /// <summary>
        /// Middle buttons view models.
        /// </summary>
        BindableCollection<IMessageBoxButtonViewModel> MiddleButtons { get; }

        /// <summary>
        /// Default button. Default or main purpose of the message.
        /// </summary>
        IMessageBoxButtonViewModel DefaultButton { get; }

        /// <summary>
        /// Cancel button. Cancel the action.
        /// </summary>
        IMessageBoxButtonViewModel CancelButton { get; }

        /// <summary>
        /// Whether the message box has a default button.
        /// </summary>
        bool HasDefaultButton { get; }

        /// <summary>
        /// Whether the message box has a cancel button.
        /// </summary>
        bool HasCancelButton { get; }

        /// <summary>
        /// Is ESC key enabled. Close dialog if enabled.
        /// </summary>
        bool IsEscEnabled { get; }

        /// <summary>
        /// Fires events on ESC pressed.
        /// </summary>
        void EscPressed();

        /// <summary>
        /// Should Message box take the max width of the buttons.
        /// </summary>
        bool IsStretching { get; }

        /// <summary>
        /// Is title visible in the title bar.
        /// </summary>
        bool IsTitleVisibleInTitleBar { get; set; }

        /// <summary>
        /// Is text part of the message box visible.
        /// </summary>
        bool IsTextVisible { get; }

        /// <summary>
        /// Is title part of the message box visible.
        /// </summary>
        bool IsTitleVisible { get; }

        /// <summary>
        /// Initialize the message box.
        /// </summary>
        /// <param name="parentWindowId">ID of the parent</param>
        /// <param name="titleCopy">A limited amount of char title to be put at the title bar.</param>
        /// <param name="textCopy">Title and message of the message box.</param>
        /// <param name="image">Image to be shown.</param>
        /// <param name="buttons">Buttons to be show. If more than the supported count, some will be hidden. Should be sorted by importance, from left to right.</param>
        /// <param name="isEscEnable">Is ESC to close window enabled.</param>
        /// <param name="isStretching">Should Message box take the max width of the buttons.</param>
        void Initalize(WindowId parentWindowId, I18nString titleCopy, I18nString textCopy, MessageBoxImage image,
            MessageBoxButton[] buttons, bool isEscEnable, bool isStretching);
    }
}
