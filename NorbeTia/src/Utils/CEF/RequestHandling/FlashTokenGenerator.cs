using System.Text.RegularExpressions;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    /// <summary>
    /// Answers the editor's requests for service tokens with the placeholder tokens of the dummy
    /// generator, so the editor's service calls come back to the app's own handlers. A token for
    /// one presentation is made for the id in the request url.
    /// </summary>
    public class FlashTokenGenerator : BaseResourceLoaderWithUrlMapping, IFlashTokenGenerator
    {
        private readonly IDummyEditorTokenGenerator tokenGenerator;

        public FlashTokenGenerator(ICefRequestResponseFactory cefRequestResponseFactory, IDummyEditorTokenGenerator tokenGenerator)
            : base(cefRequestResponseFactory)
        {
            this.tokenGenerator = tokenGenerator;
        }

        /// <summary>
        /// The storage preview url extends the storage write url, so it comes first.
        /// </summary>
        protected override UrlMappingBase[] CreateOrderedUrlMappings()
        {
            return new UrlMappingBase[]
            {
                Token(RemoteUrls.TokenStoragePreviewWrite, id => tokenGenerator.GeneratePreviewSaveTokenJson(id)),
                Token(RemoteUrls.TokenStorageWrite, id => tokenGenerator.GenerateStorageWriteTokenJson(id)),
                Token(RemoteUrls.TokenStorageRead, id => tokenGenerator.GenerateStorageReadTokenJson(id)),
                Token(RemoteUrls.TokenStorageVersion, id => tokenGenerator.GenerateStorageVersionTokenJson(id)),
                Token(RemoteUrls.MeetingServiceTokenUrl, _ => tokenGenerator.GenerateMeetingTokenJson()),
                Token(RemoteUrls.HsLegacyLoggerTokenUrl, _ => tokenGenerator.GenerateLegacyLogTokenJson()),
                Token(RemoteUrls.ListPersonalLibraryTokenUrl, _ => tokenGenerator.GenerateListPersonalLibraryTokenJson()),
                Token(RemoteUrls.AddObjectToPersonalLibraryTokenUrl, _ => tokenGenerator.GenerateAddObjectToPersonalLibraryTokenJson()),
                Token(RemoteUrls.DeleteObjectFromPersonalLibraryTokenRequestUrl, id => tokenGenerator.GenerateDeleteObjectFromPersonalLibraryTokenJson(id)),
                Token(RemoteUrls.ImageRecommendationTokenUrl, _ => tokenGenerator.GenerateImageRecommendationsTokenJson()),
                Token(RemoteUrls.ImageSearchTokenUrl, _ => tokenGenerator.GenerateImageSearchTokenJson()),
                Token(RemoteUrls.FrameRecommendationTokenUrl, _ => tokenGenerator.GenerateFrameRecommendationsTokenJson()),
                Token(RemoteUrls.FrameSearchTokenUrl, _ => tokenGenerator.GenerateFrameSearchTokenJson()),
                Token(RemoteUrls.InsertRecommendedFrameTokenUrl, id => tokenGenerator.GenerateInsertRecommendedFrameTokenJson(id)),
                Token(RemoteUrls.ListUserStylesTokenUrl, _ => tokenGenerator.GenerateListUserStylesTokenJson()),
                Token(RemoteUrls.CreateUserStyleTokenUrl, _ => tokenGenerator.GenerateCreateUserStyleTokenJson()),
                Token(RemoteUrls.DeleteUserStyleTokenUrl, id => tokenGenerator.GenerateDeleteUserStyleTokenJson(id)),
                Token(RemoteUrls.MediaUploadTokenUrl, _ => tokenGenerator.GenerateMediaUploadInitTokenJson()),
                Token(RemoteUrls.MediaConversionTokenUrl, _ => tokenGenerator.GenerateMediaConversionTokenJson()),
            };
        }

        /// <summary>
        /// The token url's "{0}", where it has one, matches one path segment, which is handed on as
        /// the id; the url must match to its end.
        /// </summary>
        private static UrlMappingBase Token(string tokenUrl, System.Func<string, string> generate)
        {
            var pattern = "^" + Regex.Escape(tokenUrl).Replace(@"\{0}", "([^/]+)") + "$";
            return new RegexUrlActionMapping(pattern, (request, groups) => generate(groups.Length > 0 ? groups[0] : null).ToResponse());
        }
    }
}
