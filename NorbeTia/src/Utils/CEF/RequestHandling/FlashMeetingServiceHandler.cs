/*
 * Answers the browser's meeting and collaboration requests by mapping URL patterns to handlers
 * that call the meeting, download, media, share and version services. A collaboration-policy
 * request fetches the policy and, on a valid result, records the returned host name as http and
 * https prefixes in meetingServiceHostNames. IsUrlValidForOnlineOperation accepts only URLs that
 * start with one of those prefixes, so it rejects every URL until that request has succeeded once.
 * Two interop URLs only cause side effects, starting a media download or flagging a save, and both
 * get an empty response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Desktop.Utils.CEF;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;
using Xilium.CefGlue;
namespace NorbeTia.Utils.Cef.RequestHandling
{
    public class FlashMeetingServiceHandler : BaseResourceLoaderWithUrlMapping, IFlashMeetingServiceHandler
    {
        private readonly IMeetingService meetingService;
        private readonly ISerializationHelper serializationHelper;
        private readonly IBinaryDownloaderService binaryDownloaderService;
        private readonly IMediaManager mediaManager;
        private readonly ILorvinoXmlService lorvinoXmlService;
        private readonly IShareService shareService;
        /// <summary>
        /// Case-insensitive URL prefixes. GetCollabPolicyTokenAsync is the only method that fills
        /// them, and nothing clears them. A repeated host name adds nothing.
        /// </summary>
        private HashSet<string> meetingServiceHostNames;

        public FlashMeetingServiceHandler(ICefRequestResponseFactory cefRequestResponseFactory, IMeetingService meetingService,
                                          ISerializationHelper serializationHelper, IBinaryDownloaderService binaryDownloaderService,
                                          IMediaManager mediaManager, ILorvinoXmlService lorvinoXmlService, IShareService shareService)
            : base(cefRequestResponseFactory)
        {
            this.meetingService = meetingService;
            this.serializationHelper = serializationHelper;
            this.binaryDownloaderService = binaryDownloaderService;
            this.mediaManager = mediaManager;
            this.lorvinoXmlService = lorvinoXmlService;
            this.shareService = shareService;
            meetingServiceHostNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        }

        public override bool IsUrlValidForOnlineOperation(string url)
        {
            return url != null && meetingServiceHostNames.Any(prefix => url.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
        }

        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            // Each entry pairs a URL test with a handler. Task mappings produce their response
            // asynchronously, and action mappings return it directly. Meeting asset images and the
            // two external image hosts all go through the same plain byte download.
            return new UrlMappingBase[]
            {
                new ExactUrlTaskMapping("https://meetingservice.presenter.example/api/meeting/collab-policy/", GetCollabPolicyTokenAsync),
                new PartialUrlTaskMapping("://presenter.example/assets/meeting/img/", GetMeetingAssetAsync),
                new StartsWithUrlTaskMapping("https://graph.facebook.com/", GetMeetingAssetAsync),
                new StartsWithUrlTaskMapping("https://media.licdn.com/", GetMeetingAssetAsync),

                new StartsWithUrlActionMapping("https://interop_service/collab_asset_added/", DownloadAsset),
                new StartsWithUrlActionMapping("https://interop_service/collab_save_needed/", CollabSaveNeeded),

                new PartialUrlTaskMapping("://presenter.example/presenter/backend/action/collab/", GetFollowUrlAsync),

                new RegexUrlTaskMapping(AppGeneratedRequestUrls.PresentationServiceVersionUrlRegex, GetLorvinoVersionAsync)
            };
        }

        /// <summary>
        /// Ignores the request and the regex groups. The version is looked up for the current
        /// document's Oid and returned as text.
        /// </summary>
        private async Task<CefRequestResponse> GetLorvinoVersionAsync(CefRequest arg1, string[] matchedGroups)
        {
            var versionResult = await lorvinoXmlService.GetOnlineLorvinoXmlVersionAsync(LorvinoDescriptor.Oid);
            return versionResult.ContentAsString.ToResponse();
        }

        private async Task<CefRequestResponse> GetCollabPolicyTokenAsync(CefRequest request)
        {
            var tokenResult = await meetingService.GetCollabPolicy(LorvinoDescriptor.Oid);
            // The policy text is returned whether or not the result is valid. Only the recording
            // of host names depends on validity.
            if (tokenResult.IsValidResult())
            {
                this.meetingServiceHostNames.Add($"https://{tokenResult.Content.Hostname}/");
                this.meetingServiceHostNames.Add($"http://{tokenResult.Content.Hostname}/");
            }
            return tokenResult.ContentAsString.ToResponse();
        }

        private async Task<CefRequestResponse> GetMeetingAssetAsync(CefRequest request)
        {
            return (await binaryDownloaderService.DownloadBytesAsync(request.Url)).ToResponse();
        }

        private CefRequestResponse DownloadAsset(CefRequest request)
        {
            // The post body is read as the media URL in UTF-8 text.
            var mediaUrl = Encoding.UTF8.GetString(request.PostData.GetPostDataContent());
            var mediaEntity = mediaManager.CreateMediaEntity(mediaUrl);
            if (mediaEntity != null)
            {
                // The download is started without being awaited, so the empty response goes back
                // at once and download failures never reach the browser. When no media entity is
                // created for the URL, nothing is downloaded.
                mediaManager.DownloadMediaIfNotExistingAsync(this.LorvinoDescriptor.Lid, mediaEntity).Forget();
            }
            return this.GetEmptyResponse();
        }

        private CefRequestResponse CollabSaveNeeded(CefRequest request)
        {
            // This only sets the flag on the document state and returns.
            LorvinoDescriptor.LorvinoState.SaveNeededByCollabCommand = true;
            return this.GetEmptyResponse();
        }

        private async Task<CefRequestResponse> GetFollowUrlAsync(CefRequest request)
        {
            // The follow URL for the current document's Oid is returned as the response body.
            var followUrl = await shareService.GetFollowUrlAsync(this.LorvinoDescriptor.Oid);
            return followUrl.ToResponse();
        }
    }
}
