/*
 * Backs the remote-present dialog. InitializePresentDialog must run first: it stores the Lorvino
 * descriptor and the window and share flags, asks the share service for a follow URL, and parses
 * it into FollowLink, setting an error flag on any failure. The offline flag, start availability
 * and the combined error flag are derived from the connection checker and that error flag, and a
 * StatusChanged subscription re-raises their change notifications. CloseAndRequestPresentRemotely
 * records the Present action, starts the remote presentation and logs it with the flags stored at
 * initialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace JalleRio.Windows.Core.ViewModels.Dialogs
{
    public class PresentDialogViewModel : DialogViewModelBase<PresentDialogResult, PresentDialogUserAction>, IPresentDialogViewModel
    {
        private static readonly TimeSpan MessageVisibileTimeSpan = TimeSpan.FromSeconds(2);

        private readonly IClipboard clipboard;
        private readonly IShareService shareService;
        private readonly ILorvinoOpener lorvinoOpener;
        private readonly IConnectionHealthChecker connectionHealthChecker;
        private readonly IUriNavigator uriNavigator;
        private readonly IFollowLoggingHelper followLoggingHelper;
        private readonly List<IDisposable> subscriptions = new List<IDisposable>();
        private bool showInEditorWindow;
        private bool fromShare;
        private Uri followLink;
        private bool isAnyErrorVisible;

        public PresentDialogViewModel(ILocalizableViewModelHelper localizableViewModelHelper,
                                      IClipboard clipboard,
                                      IShareService shareService,
                                      ILorvinoOpener lorvinoOpener,
                                      IConnectionHealthChecker connectionHealthChecker,
                                      IUriNavigator uriNavigator,
                                      IFollowLoggingHelper followLoggingHelper)
            : base(localizableViewModelHelper)
        {
            this.clipboard = clipboard;
            this.shareService = shareService;
            this.lorvinoOpener = lorvinoOpener;
            this.connectionHealthChecker = connectionHealthChecker;
            this.uriNavigator = uriNavigator;
            this.followLoggingHelper = followLoggingHelper;
            // IsOffline, StartEnabled and IsAnyErrorVisibleAndOnline are computed from the checker
            // with no backing field, so they are re-announced by hand whenever the connection
            // status changes; the status value itself is ignored.
            subscriptions.Add(connectionHealthChecker.StatusChanged.Subscribe(_ =>
                                                                              {
                                                                                  NotifyOfPropertyChange(nameof(IsOffline));
                                                                                  NotifyOfPropertyChange(nameof(StartEnabled));
                                                                                  NotifyOfPropertyChange(nameof(IsAnyErrorVisibleAndOnline));
                                                                              }));
        }

        public LorvinoDescriptor LorvinoDescriptor { get; set; }

        /// <summary>
        /// This throws until LorvinoDescriptor is set, which InitializePresentDialog normally
        /// does.
        /// </summary>
        public string Title => LorvinoDescriptor.Title;

        public bool IsOffline => !connectionHealthChecker.IsOnline;

        /// <summary>
        /// Start is enabled only while online with no error; online with an error, or offline
        /// without one, both give false.
        /// </summary>
        public bool StartEnabled => !IsOffline && !IsAnyErrorVisible;

        public bool IsAnyErrorVisible
        {
            get { return isAnyErrorVisible; }
            set
            {
                if (value == isAnyErrorVisible)
                    return;

                isAnyErrorVisible = value;
                NotifyOfPropertyChange(nameof(IsAnyErrorVisible));
                // The derived properties that read the error flag are announced too, since they
                // have no setters of their own.
                NotifyOfPropertyChange(nameof(StartEnabled));
                NotifyOfPropertyChange(nameof(IsAnyErrorVisibleAndOnline));
            }
        }

        public bool IsAnyErrorVisibleAndOnline => IsAnyErrorVisible && !IsOffline;


        public Uri FollowLink
        {
            get { return followLink; }
            set
            {
                if (Equals(value, followLink))
                    return;

                followLink = value;
                NotifyOfPropertyChange(nameof(FollowLink));
            }
        }

        /// <summary>
        /// LorvinoDescriptor is read only when showInEditorWindow is true, so before initialization
        /// this returns the main window.
        /// </summary>
        public override WindowId ParentWindowId => showInEditorWindow ? WindowId.CreateLorvinoWindowId(LorvinoDescriptor.Lid) : WindowId.MainWindow;

        public void CloseAndRequestPresentRemotely()
        {
            DialogResult = PresentDialogUserAction.Present;
            lorvinoOpener.StartRemotePresentation(LorvinoDescriptor);
            followLoggingHelper.LogPresent(LorvinoDescriptor, showInEditorWindow, fromShare);
        }

        public async Task InitializePresentDialog(LorvinoDescriptor lorvinoDescriptor, bool showInEditorWindow, bool fromShare)
        {
            // The descriptor and flags are stored before the await, so Title, ParentWindowId and
            // logging work while the follow URL is still being fetched or if fetching fails.
            LorvinoDescriptor = lorvinoDescriptor;
            this.showInEditorWindow = showInEditorWindow;
            this.fromShare = fromShare;
            try
            {
                var shareinfo = await shareService.GetFollowUrlAsync(LorvinoDescriptor.Oid);

                var followLinkText = ExtractFollowLink(shareinfo);
                if (!string.IsNullOrEmpty(followLinkText))
                {
                    // new Uri throws for text that is not an absolute URI. That, and any service
                    // exception, lands in the catch below, which only sets the error flag and
                    // leaves FollowLink unchanged.
                    FollowLink = new Uri(followLinkText);
                }
            }
            catch
            {
                IsAnyErrorVisible = true;
            }
        }

        private string ExtractFollowLink(string link)
        {
            if (string.IsNullOrEmpty(link))
            {
                return null;
            }

            // Expects a space-separated reply whose first token is exactly "OK"; the second token
            // is returned trimmed and anything after it is ignored. For example, "OK abc def"
            // gives "abc", while "OK" alone, "ERROR abc" or null/empty input give null.
            var tokens = link.Split(' ');
            if (tokens[0] == "OK" && tokens.Count() > 1)
            {
                return tokens[1].Trim();
            }
            return null;
        }

        public void CopyFollowLink(bool isTriggeredByClickingButton)
        {
            // Does nothing when no follow link was obtained.
            if (FollowLink != null)
            {
                clipboard.SetText(FollowLink.ToString());
            }
        }

        public void OpenHelp()
        {
            // Help is opened only while online; offline the call is silently ignored.
            if (connectionHealthChecker.IsOnline)
            {
                uriNavigator.TryNavigateToRemotePresentHelpArticle();
            }
        }

        public override PresentDialogResult CreateNewResult(PresentDialogUserAction userAction)
        {
            return new PresentDialogResult { Action = userAction };
        }

        public override void Dispose()
        {
            base.Dispose();
            subscriptions.DisposeAll();
            // Clearing the list after disposing means a later Dispose call finds no subscriptions
            // to dispose again.
            subscriptions.Clear();
        }
    }
}
