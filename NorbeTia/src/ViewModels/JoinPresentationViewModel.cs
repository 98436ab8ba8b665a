/*
 * Drives the join-a-presentation page. Typing or pasting a link sets RemotePresentationLink, which
 * revalidates it through the URL validator and updates the link flags and the error type. Joining
 * downloads the follow page over HTTPS and maps a failed or empty download to an error. Otherwise
 * it takes the title out of the HTML, injects a fullscreen script read from an embedded resource,
 * opens the follow view and logs the join. Each state property raises change notification only
 * when its value actually changes.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.ViewModels;
using NorbeTia.Interfaces;
using NorbeTia.Models;
using NorbeTia.ViewModels.Interfaces;
using JalleRio.Windows.Core.Utils;

namespace NorbeTia.ViewModels
{
    public class JoinPresentationViewModel : ConductorItemBase, IJoinPresentationViewModel
    {
        private readonly IUrlValidator urlValidator;
        private readonly ICoreViewManager viewManager;
        private readonly IMeetingService meetingService;
        private readonly IClipboard clipboard;
        private readonly IEmbeddedResourceManager embeddedResourceManager;
        private readonly IFollowLoggingHelper followLoggingHelper;

        private string remotePresentationLink;
        private bool isLorvinoUrl;
        private bool isRemotePresentationLinkValid;
        /// <summary>
        /// Drives the message shown under the link box; None hides it.
        /// </summary>
        private JoinPresentationErrorType errorType;
        /// <summary>
        /// True only while the follow page download is being awaited.
        /// </summary>
        private bool isInitializingSession;
        private bool isDisplayingAdditionalLinks;

        public JoinPresentationViewModel(IUrlValidator urlValidator, ICoreViewManager viewManager, IMeetingService meetingService, IClipboard clipboard, IEmbeddedResourceManager embeddedResourceManager, IFollowLoggingHelper followLoggingHelper)
        {
            this.urlValidator = urlValidator;
            this.viewManager = viewManager;
            this.meetingService = meetingService;
            this.clipboard = clipboard;
            this.embeddedResourceManager = embeddedResourceManager;
            this.followLoggingHelper = followLoggingHelper;
        }

        public string RemotePresentationLink
        {
            get { return remotePresentationLink; }
            set
            {
                if (value != remotePresentationLink)
                {
                    remotePresentationLink = value;
                    NotifyOfPropertyChange(() => RemotePresentationLink);
                    // Runs only when the text changed, so entering the same link again does not
                    // revalidate it.
                    ValidateLink();
                }
            }
        }

        public bool IsLorvinoUrl
        {
            get { return isLorvinoUrl; }
            set
            {
                if (value != isLorvinoUrl)
                {
                    isLorvinoUrl = value;
                    NotifyOfPropertyChange(() => IsLorvinoUrl);
                }
            }
        }

        public bool IsRemotePresentationLinkValid
        {
            get { return isRemotePresentationLinkValid; }
            set
            {
                if (value != isRemotePresentationLinkValid)
                {
                    isRemotePresentationLinkValid = value;
                    NotifyOfPropertyChange(() => IsRemotePresentationLinkValid);
                }
            }
        }

        public JoinPresentationErrorType ErrorType
        {
            get { return errorType; }
            set
            {
                if (value != errorType)
                {
                    errorType = value;
                    NotifyOfPropertyChange(() => ErrorType);
                }
            }
        }

        public bool IsInitializingSession
        {
            get { return isInitializingSession; }
            set
            {
                if (value != isInitializingSession)
                {
                    isInitializingSession = value;
                    NotifyOfPropertyChange(() => IsInitializingSession);
                }
            }
        }

        public bool IsDisplayingAdditionalLinks
        {
            get { return isDisplayingAdditionalLinks; }
            set
            {
                if (value != isDisplayingAdditionalLinks)
                {
                    isDisplayingAdditionalLinks = value;
                    NotifyOfPropertyChange(() => IsDisplayingAdditionalLinks);
                }
            }
        }

        private void ValidateLink()
        {
            IsLorvinoUrl = urlValidator.IsLorvinoUrl(RemotePresentationLink);
            // The link must pass the general check before the follow-URL check runs; when
            // IsLorvinoUrl is false, the second check is skipped.
            IsRemotePresentationLinkValid = IsLorvinoUrl && urlValidator.IsFollowUrl(RemotePresentationLink).IsValid;

            // An empty or null link shows no error even though it is not valid, so a cleared box
            // is not flagged. A non-empty link that fails either check gets
            // InvalidRemotePresentationLink.
            ErrorType = string.IsNullOrEmpty(RemotePresentationLink) || IsRemotePresentationLinkValid ? JoinPresentationErrorType.None : JoinPresentationErrorType.InvalidRemotePresentationLink;
        }

        public void PasteLinkIfValidAndCurrentIsEmpty()
        {
            // Never overwrites what the user already typed; only a blank or whitespace link is
            // replaced.
            if (!string.IsNullOrWhiteSpace(RemotePresentationLink))
            {
                return;
            }

            var clipboardContent = clipboard.GetText();
            // Only the follow-URL check is made here; the setter then runs the full validation on
            // the pasted text.
            if (clipboardContent != null && urlValidator.IsFollowUrl(clipboardContent).IsValid)
            {
                RemotePresentationLink = clipboardContent;
            }
        }

        public void ClearError()
        {
            ErrorType = JoinPresentationErrorType.None;
        }

        public async Task JoinRemotePresentationAsync()
        {
            // Clears any error left from the previous attempt before the new request starts.
            ClearError();

            IsInitializingSession = true;
            // The link is converted to an HTTPS form before the download.
            var result = await meetingService.DownloadFollowHtml(RemotePresentationLink.ToHttps());
            IsInitializingSession = false;

            // A null result means the page could not be fetched and is reported as a connection
            // problem; a result with no content is treated as a bad link.
            if (result == null)
            {
                ErrorType = JoinPresentationErrorType.CannotConnect;
            }
            else if (result.Content == null)
            {
                ErrorType = JoinPresentationErrorType.InvalidRemotePresentationLink;
            }
            else
            {
                // Parsing happens before the view opens, so the view receives the extracted title
                // and the content with the script inserted.
                ParseAndUpdateFollowHtmlScripts(result);

                viewManager.OpenFollowLorvinoView(result);

                // Parses the link again to get the id that is logged for the join.
                followLoggingHelper.LogSimpleJoin(urlValidator.IsFollowUrl(RemotePresentationLink).Oid);
            }
        }

        public virtual void ParseAndUpdateFollowHtmlScripts(FollowHtml followHtml)
        {
            var titleString = "<title>";
            // When "<title>" is missing, IndexOf gives -1 and the sum is 6, which fails the test
            // below, so the title stays unchanged.
            var titleStringIndex = followHtml.Content.IndexOf(titleString) + titleString.Length;

            if (titleStringIndex > titleString.Length)
            {
                var titleEndString = "</title>";
                // The search starts after the opening tag, so a closing tag earlier in the page is
                // not matched. For "<title>Deck</title>" found at index 10, the start is 17, the
                // end is 21 and the title becomes "Deck".
                var titleEndStringIndex = followHtml.Content.IndexOf(titleEndString, titleStringIndex);

                if (titleEndStringIndex > titleStringIndex)
                {
                    followHtml.Title = followHtml.Content.Substring(titleStringIndex, titleEndStringIndex - titleStringIndex);
                }
            }

            var startJsSection = "<script type=\"text/javascript\" charset=\"utf-8\">";
            // Only the first script block with exactly this opening tag is used; pages without it
            // get no injected script.
            var indexOfStartSection = followHtml.Content.IndexOf(startJsSection);

            if (indexOfStartSection > -1)
            {
                var fullScreenJsString = GetFollowFullscreenJsScript();
                if (fullScreenJsString != null)
                {
                    // Inserted directly after the opening tag, so the fullscreen code comes first
                    // in that block, ahead of its existing code.
                    followHtml.Content = followHtml.Content.Insert(indexOfStartSection + startJsSection.Length, fullScreenJsString);
                }
            }
        }

        private string GetFollowFullscreenJsScript()
        {
            // When this read returns null, the caller leaves the content alone.
            var scriptContent = embeddedResourceManager.ReadResourceFile("Assets.Editor.flash.js.FollowFullscreen.js");

            if (scriptContent != null)
            {
                // Fills the script's two placeholder markers with the addresses for entering and
                // leaving fullscreen.
                scriptContent = scriptContent
                    .Replace("[EnterFullScreenUrl]", "https://presenter.example/fullscreen/enter")
                    .Replace("[ExitFullScreenUrl]", "https://presenter.example/fullscreen/leave");
            }

            return scriptContent;
        }
    }
}
