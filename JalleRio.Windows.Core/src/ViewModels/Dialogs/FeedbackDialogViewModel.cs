/*
 * Backs the feedback dialog. It tracks whether the app is online by subscribing to the connection
 * checker, sends non-blank feedback through the feedback service, and closes by setting
 * DialogResult to Cancel or Default. The subscription is kept in a list and released in Dispose.
 * The dialog result carries no data either way.
 */
using System;
using System.Collections.Generic;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    public class FeedbackDialogViewModel : DialogViewModelBase<DialogResult, CommonUserAction>, IFeedbackDialogViewModel
    {
        private readonly IDesktopFeedbackService desktopFeedbackService;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        /// <summary>
        /// Holds the connection subscription so Dispose can release it; otherwise the checker would
        /// keep calling back into this view model after disposal.
        /// </summary>
        private readonly List<IDisposable> subscriptions = new List<IDisposable>();
        private bool isFeedbackSent;
        private bool isOnline;

        public FeedbackDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper, IDesktopFeedbackService desktopFeedbackService, IConnectionHealthChecker connectionHealthChecker)
            : base(localizableViewModelHelper)
        {
            this.desktopFeedbackService = desktopFeedbackService;
            this.connectionHealthChecker = connectionHealthChecker;
            subscriptions.Add(connectionHealthChecker.StatusChanged.Subscribe(status =>
                                                                              {
                                                                                  IsOnline = status;
                                                                              }));
            // Read after subscribing so IsOnline starts at the current state rather than staying
            // false until the first StatusChanged event arrives.
            IsOnline = connectionHealthChecker.IsOnline;
        }

        public bool IsFeedbackSent
        {
            get { return isFeedbackSent; }
            set
            {
                // Equal values return early, so bindings are notified only on a real change.
                if (value == isFeedbackSent)
                    return;

                isFeedbackSent = value;
                NotifyOfPropertyChange(nameof(IsFeedbackSent));
            }
        }

        public bool IsOnline
        {
            get { return isOnline; }
            set
            {
                if (value == isOnline)
                    return;
                isOnline = value;
                NotifyOfPropertyChange(nameof(IsOnline));
            }
        }

        public override WindowId ParentWindowId => WindowId.MainWindow;

        public override void Dispose()
        {
            base.Dispose();
            subscriptions.DisposeAll();
        }

        public override DialogResult CreateNewResult(CommonUserAction userAction)
        {
            return new DialogResult();
        }

        public void Send(string feedbackMessage)
        {
            // Null, empty or whitespace-only text is not sent, but IsFeedbackSent still becomes
            // true, so the view reaches its sent state either way. The send call is not awaited,
            // so this returns before the service finishes.
            if (!string.IsNullOrWhiteSpace(feedbackMessage))
            {
                desktopFeedbackService.SendFeedbackAsync(feedbackMessage);
            }
            IsFeedbackSent = true;
        }

        public void Cancel()
        {
            // Cancel and CloseDialog differ only in the action recorded; CreateNewResult ignores
            // it, so both give an empty DialogResult.
            DialogResult = CommonUserAction.Cancel;
        }

        public void CloseDialog()
        {
            DialogResult = CommonUserAction.Default;
        }
    }
}
