/*
 * Describes what a common dialog exposes: a localized title, two text lines, a default and a
 * fallback button that can each be switched on or off, and large and small images with an optional
 * custom size. It also holds the user action recorded as the dialog result and whether the
 * keyboard closed the dialog.
 */
using System;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    public interface ICommonDialogViewModel
    {
        CommonUserAction DialogResult { get; set; }

        bool IsDialogClosedUsingTheKeyboard { get; set; }

        I18nString DefaultButtonText { get; }

        I18nString DialogTitle { get; }

        I18nString FallbackButtonText { get; }

        I18nString FirstTextLine { get; }

        I18nString SecondTextLine { get; }

        bool IsTitleNotEmpty { get; }

        bool IsSecondTextLineNotEmpty { get; }

        bool IsDefaultButtonAvailable { get; set; }

        bool IsFallbackButtonAvailable { get; set; }

        bool IsLargeImageShaded { get; set; }

        Uri LargeImage { get; }

        Uri SmallImage { get; }

        bool IsCustomSizedImage { get; }

        double ImageCustomWidth { get; }

        double ImageCustomHeight { get; }
    }
}
