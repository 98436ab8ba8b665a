/*
 * Base view model for the standard dialog layout: a title, two text lines, a large and a small
 * image, and up to three buttons. Subclasses set the texts and images through protected setters.
 * The flags for button availability, image shading and Escape raise a change notification only
 * when their value actually changes. The user's choice is a CommonUserAction and is recorded
 * through the DialogResult logic inherited from DialogViewModelBase.
 */
using System;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
  public abstract class CommonDialogViewModel<T> : DialogViewModelBase<T, CommonUserAction>, ICommonDialogViewModel
    where T : DialogResult
  {
    private bool isFallbackButtonAvailable;
    private bool isDefaultButtonAvailable;
    private bool isLargeImageShaded;
    private bool isThirdButtonAvailable;
    /// <summary>
    /// Escape starts enabled and every other flag starts false, so a subclass must switch on each
    /// button it wants shown.
    /// </summary>
    private bool isEscapeEnabled = true;

    public CommonDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper)
      : base(localizableViewModelHelper)
    {
    }

    /// <summary>
    /// These are plain auto-properties that raise no notification, and IsTitleNotEmpty and
    /// IsSecondTextLineNotEmpty are not re-announced either, so changes made after the view binds
    /// are not picked up.
    /// </summary>
    public I18nString DialogTitle { get; protected set; }
    public Uri LargeImage { get; protected set; }
    public Uri SmallImage { get; protected set; }
    /// <summary>
    /// By default there is no custom sizing. The NaN sizes leave WPF to size the image
    /// automatically.
    /// </summary>
    public virtual bool IsCustomSizedImage { get { return false; } }
    public virtual double ImageCustomWidth { get { return double.NaN; } }
    public virtual double ImageCustomHeight { get { return double.NaN; } }

    public I18nString FirstTextLine { get; protected set; }
    public I18nString SecondTextLine { get; protected set; }
    public bool IsSecondTextLineNotEmpty
    {
      // A null string object, a null value, or text made only of whitespace all count as empty, so
      // "  " gives false.
      get{ return !string.IsNullOrWhiteSpace(SecondTextLine?.Value); }
    }

    public bool IsTitleNotEmpty
    {
      get{return !string.IsNullOrWhiteSpace(DialogTitle?.Value); }
    }

    public bool IsFallbackButtonAvailable
    {
      get { return isFallbackButtonAvailable; }
      set
      {
        if (value.Equals(isFallbackButtonAvailable)) return;
        isFallbackButtonAvailable = value;
        NotifyOfPropertyChange(() => IsFallbackButtonAvailable);
      }
    }

    public I18nString FallbackButtonText { get; protected set; }

    public I18nString ThirdButtonText { get; protected set; }

    public bool IsThirdButtonAvailable
    {
      get { return isThirdButtonAvailable; }
      set
      {
        if (value == isThirdButtonAvailable) return;
        isThirdButtonAvailable = value;
        NotifyOfPropertyChange(() => IsThirdButtonAvailable);
      }
    }

    public bool IsDefaultButtonAvailable
    {
      get { return isDefaultButtonAvailable; }
      set
      {
        if (value.Equals(isDefaultButtonAvailable)) return;
        isDefaultButtonAvailable = value;
        NotifyOfPropertyChange(() => IsDefaultButtonAvailable);
      }
    }

    public I18nString DefaultButtonText { get; protected set; }

    public bool IsLargeImageShaded{
      get { return isLargeImageShaded; }
      set
      {
        if (value.Equals(isLargeImageShaded)) return;
        isLargeImageShaded = value;
        NotifyOfPropertyChange(() => IsLargeImageShaded);
      }
    }

    public bool IsEscapeEnabled
    {
      get { return isEscapeEnabled; }
      set
      {
        if (isEscapeEnabled == value) return;
        isEscapeEnabled = value;
        NotifyOfPropertyChange(() => IsEscapeEnabled);
      }
    }
  }
}
