using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Models;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Wraps one dialog button for binding and reports clicks through an observable, so the owning
    /// dialog decides what a click means.
    /// </summary>
    public class MessageBoxButtonViewModel : ViewModelBase, IMessageBoxButtonViewModel
    {
        private readonly Subject<MessageBoxButton> clickedSubject;

        public MessageBoxButtonViewModel(MessageBoxButton button, I18nString text)
        {
            Button = button;
            Text = text;

            IsDefault = button.IsDefault;
            IsCancel = button.IsCancel;
            DockLeft = button.DockLeft;
            
            clickedSubject = new Subject<MessageBoxButton>();
        }

        /// <summary>
        /// An explicit CustomAutomationId wins; otherwise the default button gets "DefaultButton"
        /// and the rest get their text id plus "Button". A null Button reaches the member accesses
        /// after the null-coalescing operator and throws.
        /// </summary>
        public string AutomationId => Button?.CustomAutomationId ?? (Button.IsDefault ? "DefaultButton" : $"{Button.Text.Id}Button");

        public bool IsDefault { get; }

        public bool IsCancel { get; }

        public bool DockLeft { get; }

        public MessageBoxButton Button { get; }

        /// <summary>
        ///     Copied from the source button.
        ///     The purpose of this member is to give a possibility for the localization helper
        ///     to localize it.
        /// </summary>
        public I18nString Text { get; }
        
        /// <summary>
        ///     A stream which signals when the currently bound button is clicked.
        /// </summary>
        public IObservable<MessageBoxButton> Clicked => clickedSubject;

        /// <summary>
        ///     Call when this button is clicked by the user.
        ///     It raises the observable members and does all the other stuff
        ///     which is needed to happen when a dialog button is clicked. 
        /// </summary>
        public void Click()
        {
            // Each call pushes the button again; the subject is never completed here, so repeated
            // clicks all reach subscribers that remain.
            clickedSubject.OnNext(Button);
        }
    }
}
