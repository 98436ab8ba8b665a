/*
 * Adds images and buttons to a fluent message box by wrapping each one in a model object and
 * passing it to the box's own WithImage or WithButton. Each method returns that call's result, so
 * calls can be chained. Most standard buttons take their caption from an I18n source and carry a
 * fixed automation id. The cancel, UAC and default buttons can take a caption from the caller
 * instead.
 */
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models;
using System;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.Utils
{
  public static class FluentMessageBoxExtensions
  {
    /// <summary>
    /// Automation ids let UI tests locate these buttons whatever the localized caption.
    /// </summary>
    public const string CANCEL_BUTTON_AUTOMATION_ID = "CancelButton";
    public const string OK_BUTTON_AUTOMATION_ID = "OkButton";
    public const string YES_BUTTON_AUTOMATION_ID = "YesButton";
    public const string NO_BUTTON_AUTOMATION_ID = "NoButton";

    /// <summary>
    /// This differs from CANCEL_BUTTON_AUTOMATION_ID, so tests can tell a WithCloseButton button
    /// from a WithCancelButton button even though both cancel the dialog.
    /// </summary>
    public const string CloseButtonAutomationId = "FluentCloseButton";

    /// <summary>
    /// These are the default size for WithImage and the only size WithWarningImage uses.
    /// </summary>
    public const double DefaultImageWidth = 40;
    public const double DefaultImageHeight = 40;

    /// <summary>
    /// The image is 40 by 40 unless a size is given.
    /// </summary>
    public static IFluentMessageBox WithImage(this IFluentMessageBox fluentMessageBox, Uri imageUri, double width = DefaultImageWidth, double height = DefaultImageHeight)
    {
      return fluentMessageBox.WithImage(new MessageBoxImage(imageUri, width, height));
    }

    public static IFluentMessageBox WithWarningImage(this IFluentMessageBox fluentMessageBox)
    {
      // This method takes no size arguments, so the warning icon is always 40 by 40.
      return fluentMessageBox.WithImage(new MessageBoxImage(CommonResources.DialogWarningYellow, DefaultImageWidth, DefaultImageHeight));
    }

    public static IFluentMessageBox WithCancelButton(this IFluentMessageBox fluentMessageBox, I18n i18n)
    {
      return fluentMessageBox.WithButton(new CancelMessageBoxButton(i18n.CancelButton) { CustomAutomationId = CANCEL_BUTTON_AUTOMATION_ID });
    }

    public static IFluentMessageBox WithCancelButton(this IFluentMessageBox fluentMessageBox, I18nString text)
    {
      // Any caption can be given here, but the button keeps the same automation id as the I18n
      // overload, so tests find it either way.
      return fluentMessageBox.WithButton(new CancelMessageBoxButton(text) { CustomAutomationId = CANCEL_BUTTON_AUTOMATION_ID });
    }

    public static IFluentMessageBox WithDefaultButton(this IFluentMessageBox fluentMessageBox, I18nString text)
    {
      // No CustomAutomationId is set here, unlike the Cancel, OK, Yes, No and Close helpers.
      return fluentMessageBox.WithButton(new DefaultMessageBoxButton(text));
    }

    public static IFluentMessageBox WithOkButton(this IFluentMessageBox fluentMessageBox, I18n i18n, bool isDefault = false)
    {
      // Because isDefault is false unless passed, a caller must opt in to make OK the default
      // button.
      return fluentMessageBox.WithButton(new MessageBoxButton(i18n.OkButton, isDefault) { CustomAutomationId = OK_BUTTON_AUTOMATION_ID });
    }

    public static IFluentMessageBox WithYesButton(this IFluentMessageBox fluentMessageBox, I18n i18n, bool isDefault = false)
    {
      return fluentMessageBox.WithButton(new MessageBoxButton(i18n.Yes, isDefault) { CustomAutomationId = YES_BUTTON_AUTOMATION_ID });
    }

    public static IFluentMessageBox WithNoButton(this IFluentMessageBox fluentMessageBox, I18n i18n, bool isDefault = false)
    {
      // Yes and No have separate ids, so a test can press either one whatever the display
      // language.
      return fluentMessageBox.WithButton(new MessageBoxButton(i18n.No, isDefault) { CustomAutomationId = NO_BUTTON_AUTOMATION_ID });
    }

    public static IFluentMessageBox WithCloseButton(this IFluentMessageBox fluentMessageBox, I18n i18n)
    {
      // The close button is the dialog's cancel button, under its own automation id.
      return fluentMessageBox.WithButton(new MessageBoxButton(i18n.Close, isCancel: true) { CustomAutomationId = CloseButtonAutomationId });
    }

    /// <summary>
    /// This button gets no automation id, unlike the standard buttons.
    /// </summary>
    public static IFluentMessageBox WithUacButton(this IFluentMessageBox fluentMessageBox, I18nString text, bool isDefault = false)
    {
      // The caption is an I18nString from the caller rather than a fixed I18n entry.
      return fluentMessageBox.WithButton(new MessageBoxButton(text, isDefault, isUac: true));
    }
  }
}
