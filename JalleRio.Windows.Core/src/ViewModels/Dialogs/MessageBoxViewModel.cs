/*
 * Backs a message box. Initalize stores the title, text, optional image and buttons, then splits
 * the buttons into one default, one cancel and a bindable list of middle buttons. Each button is
 * wrapped in a MessageBoxButtonViewModel and passed to the localization helper. A click on any
 * wrapper flows through its Clicked stream into ButtonClicked, which records that button and sets
 * DialogResult to Button. Escape and window close go through EscPressed and Close instead, which
 * fall back to the single cancel-flagged button when there is one, and CreateNewResult then pairs
 * the recorded button with the user action. Initalize must run before EscPressed or Close, since
 * both read the stored button array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    public class MessageBoxViewModel : DialogViewModelBase<MessageBoxResult, MessageBoxUserAction>, IMessageBoxViewModel
    {
        /// <summary>
        /// Kept after construction so InitializeButtons can localize each button model it creates.
        /// </summary>
        private readonly ILocalizableViewModelHelper localizableViewModelHelper;
        
        /// <summary>
        ///     The window the dialog was created from.
        /// </summary>
        private WindowId parentWindowId;
        
        /// <summary>
        ///     Different variation of dialog buttons, which will be used for construct
        ///     the view binding through the relevant properties.
        /// </summary>
        private MessageBoxButton[] buttons;
        
        private I18nString title;

        private I18nString text;
        private Uri imageUri;
        private double imageWidth;
        private double imageHeight;

        private bool isEscEnabled;

        private MessageBoxButton selectedButton;
        private bool isStretching;
        private bool isTitleVisibleInTitleBar;
        /// <summary>
        /// Holds one subscription per button model, so ButtonClicked can drop them all after the
        /// first click.
        /// </summary>
        private readonly List<IDisposable> buttonClickSubscriptions;
        private IMessageBoxButtonViewModel defaultButton;
        private IMessageBoxButtonViewModel cancelButton;
        /// <summary>
        /// Created once and only added to, so the view keeps binding to the same collection
        /// instance.
        /// </summary>
        private readonly BindableCollection<IMessageBoxButtonViewModel> middleButtons = new BindableCollection<IMessageBoxButtonViewModel>();

        public MessageBoxViewModel(ILocalizableViewModelHelper localizableViewModelHelper)
            : base(localizableViewModelHelper)
        {
            this.localizableViewModelHelper = localizableViewModelHelper;
            this.buttonClickSubscriptions = new List<IDisposable>();
        }

        /// <summary>
        /// Title and text are written to their fields rather than through the setters, so no change
        /// notifications are raised for them here. The buttons array must not be null, because
        /// InitializeButtons calls Select on it.
        /// </summary>
        public void Initalize(
            WindowId parentWindowId,
            I18nString title,
            I18nString text,            
            MessageBoxImage image,
            MessageBoxButton[] buttons,
            bool isEscEnabled,
            bool isStretching)
        {
            this.buttons = buttons;
            this.parentWindowId = parentWindowId;

            // Without an image, ImageUri keeps its earlier value, null by default, and the width
            // and height stay 0.
            if (image != null)
            {
                ImageUri = image.ImageUri;
                ImageWidth = image.Width;
                ImageHeight = image.Height;
            }

            this.isEscEnabled = isEscEnabled;
            this.title = title;
            this.text = text;
            // Goes through the setter, so the view also hears that IsTitleVisibleInTitleBar may
            // have changed.
            IsStretching = isStretching;

            InitializeButtons();
        }
        
        private void InitializeButtons()
        {
            // Each model copies its button's Text, so the helper can localize the model without
            // touching the source button.
            var internalButtons = buttons.Select(x => new MessageBoxButtonViewModel(x, x.Text)).ToArray();

            // Every click, whichever slot the button ends up in, reaches ButtonClicked.
            internalButtons.Apply(x => buttonClickSubscriptions.Add(x.Clicked.Subscribe(ButtonClicked)));
            
            // If several buttons are flagged default, the first one wins.
            DefaultButton = internalButtons.FirstOrDefault(x => x.IsDefault);
            if (DefaultButton != null)
            {
                this.localizableViewModelHelper.Initialize(DefaultButton);                
            }
            
            // We won't display the default button for cancel.        
            CancelButton = internalButtons.FirstOrDefault(x => x.IsCancel && x != DefaultButton);
            if (CancelButton != null)
            {
                this.localizableViewModelHelper.Initialize(CancelButton);
            }

            // Whatever is neither default nor cancel goes to the middle. For example, [OK
            // (default), Cancel (cancel), Help] gives DefaultButton OK, CancelButton Cancel and
            // MiddleButtons [Help].
            foreach (var button in internalButtons.Where(x => x != DefaultButton && x != CancelButton))
            {
              MiddleButtons.Add(button);
              localizableViewModelHelper.Initialize(button);
            }
        }
        
        /// <summary>
        /// This method is called when the dialog midal window is closed by pressing the escape key.
        /// If we want to default even when there is no cancel button, we need this method, to be automatically
        /// notified. Since the dialog manager handles IDeactivate, while the dialogue is still open this can not be used.
        /// (It will cause an infinite recursion.)
        /// </summary>
        public void EscPressed()
        {            
            // With [Yes, No (cancel)], No is selected and the action is Button; with no
            // cancel-flagged button, selectedButton becomes null and the action is Inconclusive.
            var canceledButtons = buttons.Where(x => x.IsCancel).ToArray();
            selectedButton = canceledButtons.SingleOrDefault();
            // Records that Escape, not a click or the window frame, ended the dialog.
            IsDialogClosedUsingTheKeyboard = true;
            DialogResult = selectedButton != null ? MessageBoxUserAction.Button : MessageBoxUserAction.Inconclusive;                       
        }

        /// <summary>
        /// Called when the dialog window is closed, by the dialog displayer implementations.
        /// </summary>
        public override void Close()
        {
            // Only exactly one cancel button counts as a button result; zero or several give a
            // plain close. With exactly one, that button becomes the selected button unless a
            // button was already chosen.
            var canceledButtons = buttons.Count(x => x.IsCancel);
            if (canceledButtons == 1 && selectedButton == null)
            {
                selectedButton = buttons.Single(x => x.IsCancel);
            }

            DialogResult = canceledButtons == 1 ? MessageBoxUserAction.Button : MessageBoxUserAction.Inconclusive;
        }

        /// <summary>
        /// Returns the window passed to Initalize, so it is only meaningful after that call.
        /// </summary>
        public override WindowId ParentWindowId => parentWindowId;

        public override MessageBoxResult CreateNewResult(MessageBoxUserAction userAction)
        {
            // selectedButton is null when nothing was clicked and no single cancel button was
            // found, so the result then carries no button.
            return new MessageBoxResult(selectedButton, userAction);
        }

        public I18nString Title
        {
            get { return title; }
            private set
            {
                if (title == value)
                {
                    return;
                }
                title = value;
                NotifyOfPropertyChange(() => Title);
                // IsTitleVisible and IsTitleVisibleInTitleBar are computed from Title, so they are
                // raised as well to keep the view in step.
                NotifyOfPropertyChange(() => IsTitleVisible);
                NotifyOfPropertyChange(() => IsTitleVisibleInTitleBar);
            }
        }

        public bool IsTitleVisible => !string.IsNullOrWhiteSpace(Title?.Value);

        public bool IsTitleVisibleInTitleBar
        {
            // Requires all three conditions: a title with visible characters, the flag set, and a
            // dialog that is not stretching. Turning on stretching therefore hides the title bar
            // text even when the flag is true.
            get { return IsTitleVisible && this.isTitleVisibleInTitleBar && !IsStretching; }
            set
            {
                if (isTitleVisibleInTitleBar == value)
                {
                    return;
                }
                isTitleVisibleInTitleBar = value;
                NotifyOfPropertyChange(() => IsTitleVisibleInTitleBar);
            }
        }

        public I18nString Text
        {
            get { return text; }
            private set
            {
                if (text == value)
                {
                    return;
                }
                text = value;
                NotifyOfPropertyChange(() => Text);
                // IsTextVisible depends on Text, so it is raised as well.
                NotifyOfPropertyChange(() => IsTextVisible);
            }
        }

        public bool IsTextVisible => !string.IsNullOrWhiteSpace(Text?.Value);

        public Uri ImageUri
        {
            get { return imageUri; }
            private set
            {
                if (imageUri == value)
                {
                    return;
                }
                imageUri = value;
                NotifyOfPropertyChange(() => ImageUri);
            }
        }

        public double ImageWidth
        {
            get { return imageWidth; }
            private set
            {
                if (imageWidth == value)
                {
                    return;
                }
                imageWidth = value;
                NotifyOfPropertyChange(() => ImageWidth);
            }
        }

        public double ImageHeight
        {
            get { return imageHeight; }
            private set
            {
                if (imageHeight == value)
                {
                    return;
                }
                imageHeight = value;
                NotifyOfPropertyChange(() => ImageHeight);
            }
        }
        
        public BindableCollection<IMessageBoxButtonViewModel> MiddleButtons
        {
            get { return middleButtons; }
        }

        public IMessageBoxButtonViewModel DefaultButton
        {
            get { return defaultButton; }
            private set
            {
                if (defaultButton == value)
                {
                    return;
                }
                defaultButton = value;
                NotifyOfPropertyChange(() => DefaultButton);
                // HasDefaultButton is computed from DefaultButton, so it is raised alongside.
                NotifyOfPropertyChange(() => HasDefaultButton);
            }
        }

        public IMessageBoxButtonViewModel CancelButton
        {
            get { return cancelButton; }
            private set
            {
                if (cancelButton == value)
                {
                    return;
                }
                cancelButton = value;
                NotifyOfPropertyChange(() => CancelButton);
                // HasCancelButton is computed from CancelButton, so it is raised alongside.
                NotifyOfPropertyChange(() => HasCancelButton);
            }
        }

        public bool IsStretching
        {
            get { return isStretching; }
            private set
            {
                if (isStretching == value)
                {
                    return;
                }
                isStretching = value;
                NotifyOfPropertyChange(() => IsStretching);
                // The title-bar visibility depends on stretching, so it is raised too.
                NotifyOfPropertyChange(() => IsTitleVisibleInTitleBar);
            }
        }

        public bool HasDefaultButton => DefaultButton != null;

        public bool HasCancelButton => CancelButton != null;

        public bool IsEscEnabled => this.isEscEnabled;

        private void ButtonClicked(MessageBoxButton button)
        {
            // The clicked button replaces any earlier selection, including one set by EscPressed.
            selectedButton = button;
            DialogResult = MessageBoxUserAction.Button;

            // After the first click no further clicks reach this method, so the recorded button
            // cannot change through later clicks.
            buttonClickSubscriptions.DisposeAll();
            buttonClickSubscriptions.Clear();
        }

        /// <summary>
        /// Escape closing and automatic closing are switched on and off together by the
        /// isEscEnabled flag from Initalize.
        /// </summary>
        public override bool IsAutomaticallyClosable => IsEscEnabled;
    }
}
