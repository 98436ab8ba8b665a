/*
 * Builds placeholder editor service tokens and returns them as JSON strings. Each token gets the
 * header "dummy", an HTTP method and a URL, which is either a fixed literal or a pattern from
 * AppGeneratedRequestUrls filled with a lid or object id. CreateDummyToken is the shared factory
 * and always starts a token as a Post. Callers then override Method or Name where a token needs
 * it. Results are serialized one at a time through the injected helper, or several named tokens
 * are joined into one JSON array by GenerateJsonFromTokens. The media upload method instead
 * returns a whole upload-init result that reports success without conversion.
 */
using System.Linq;
using System.Net.Http;
using System.Text;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.Tokens
{
    public class DummyEditorTokenGenerator : IDummyEditorTokenGenerator
    {
        /// <summary>
        /// These names are set as Name on the storage, log and meeting tokens, so entries in the
        /// combined arrays can be told apart by their Name field.
        /// </summary>
        private const string PresentationServiceReaderTokenName = "readpresentationtoken";
        private const string PresentationServiceWriterTokenName = "writepresentationtoken";
        private const string LegacyLoggerTokenName = "logtoken";
        private const string MeetingServiceTokenName = "meetingservicetoken";

        /// <summary>
        /// Produces every JSON string returned here, both single tokens and each element of the
        /// combined arrays.
        /// </summary>
        private readonly ISerializationHelper serializationHelper;

        public DummyEditorTokenGenerator(ISerializationHelper serializationHelper)
        {
            this.serializationHelper = serializationHelper;
        }

        /// <summary>
        /// The array keeps this order: meeting, log, storage writer, storage reader. All four
        /// entries are named, so the result looks like "[{meeting},{log},{write},{read}]".
        /// </summary>
        public string GenerateAllTokensJson(string lid)
        {
            var tokens = new[]
                {
                    CreateMeetingToken(),
                    CreateLegacyLogToken(),
                    CreateStorageAccessToken(lid, true),
                    CreateStorageAccessToken(lid, false)
                };
            return GenerateJsonFromTokens(tokens);
        }

        /// <summary>
        /// Writer first, then reader, and both point at the same presentation URL for the lid.
        /// </summary>
        public string GenerateStorageTokensJson(string lid)
        {
            var tokens = new[]
                {
                    CreateStorageAccessToken(lid, true),
                    CreateStorageAccessToken(lid, false)
                };
            return GenerateJsonFromTokens(tokens);
        }

        public string GenerateStorageReadTokenJson(string lid)
        {
            // Passing false gives a Get token named with the reader name. It is serialized on its
            // own, so its Name still appears in the JSON.
            var readToken = CreateStorageAccessToken(lid, false);
            return serializationHelper.Serialize(readToken);
        }

        public string GenerateStorageWriteTokenJson(string lid)
        {
            var writeToken = CreateStorageAccessToken(lid, true);
            return serializationHelper.Serialize(writeToken);
        }

        public string GenerateStorageVersionTokenJson(string lid)
        {
            // Uses the status-bearing token type and replaces the factory default of Post with
            // Get.
            var versionToken = CreateDummyToken<EditorServiceTokenWithStatus>(string.Format(AppGeneratedRequestUrls.PresentationServiceVersionUrl, lid));
            versionToken.Method = HttpMethod.Get;
            return serializationHelper.Serialize(versionToken);
        }

        public string GenerateLegacyLogTokenJson()
        {
            var logToken = CreateLegacyLogToken();
            return serializationHelper.Serialize(logToken);
        }

        public string GeneratePreviewSaveTokenJson(string lid)
        {
            // Keeps the default Post. The lid fills the preview-save pattern, and a null lid is
            // formatted as an empty string.
            return CreateDummyTokenJson<EditorServiceTokenWithStatus>(string.Format(AppGeneratedRequestUrls.PreviewSaveUrl, lid));
        }

        public string GenerateListPersonalLibraryTokenJson()
        {
            // Fixed URL with no id in it, sent as Post like the other library tokens.
            return CreateDummyTokenJson<EditorServiceTokenWithStatus>("https://objectlibrary.presenter.example/object/user/");
        }

        public string GenerateAddObjectToPersonalLibraryTokenJson()
        {
            return CreateDummyTokenJson<EditorServiceTokenWithStatus>("https://objectlibrary.presenter.example/object/create/");
        }

        public string GenerateDeleteObjectFromPersonalLibraryTokenJson(string objectId)
        {
            // objectId is placed into the delete pattern, and the method stays Post.
            return CreateDummyTokenJson<EditorServiceTokenWithStatus>(string.Format(AppGeneratedRequestUrls.DeleteObjectFromPersonalLibraryUrl, objectId));
        }

        public string GenerateImageRecommendationsTokenJson()
        {
            return CreateDummyTokenJson<EditorServiceTokenWithStatus>(AppGeneratedRequestUrls.ImageRecommendationsUrl);
        }

        public string GenerateImageSearchTokenJson()
        {
            return CreateDummyTokenJson<EditorServiceTokenWithStatus>(AppGeneratedRequestUrls.ImageSearchUrl);
        }

        public string GenerateFrameRecommendationsTokenJson()
        {
            return CreateDummyTokenJson<EditorServiceTokenWithStatus>("https://search.presenter.example/recommend/frame/");
        }

        public string GenerateFrameSearchTokenJson()
        {
            return CreateDummyTokenJson<EditorServiceTokenWithStatus>("https://search.presenter.example/snippet/");
        }

        public string GenerateInsertRecommendedFrameTokenJson(string frameId)
        {
            return CreateDummyTokenJson<EditorServiceTokenWithStatus>(string.Format(AppGeneratedRequestUrls.InsertFrameUrl, frameId));
        }

        public string GenerateListUserStylesTokenJson()
        {
            return CreateDummyTokenJson<EditorServiceTokenWithStatus>(AppGeneratedRequestUrls.ListUserStylesUrl);
        }

        public string GenerateCreateUserStyleTokenJson()
        {
            return CreateDummyTokenJson<EditorServiceTokenWithStatus>(AppGeneratedRequestUrls.CreateUserStyleUrl);
        }

        public string GenerateDeleteUserStyleTokenJson(string styleId)
        {
            return CreateDummyTokenJson<EditorServiceTokenWithStatus>(string.Format(AppGeneratedRequestUrls.DeleteUserStyleUrl, styleId));
        }

        public string GenerateMediaUploadInitTokenJson()
        {
            return CreateDummyTokenJson<EditorServiceTokenWithStatus>("https://media.example/api/v1/job/");
        }

        public string GenerateMediaUploadSuccessTokenWithoutConversionJson(EditorMediaUploadFile fileToUpload)
        {
            // Unlike the factory tokens, the header here is the file id instead of "dummy", and
            // the URL is the success pattern filled with that id.
            var completionToken = new EditorServiceTokenWithStatus
                {
                    Header = fileToUpload.Id,
                    Method = HttpMethod.Post,
                    Url = string.Format(AppGeneratedRequestUrls.MediaUploadSuccessUrl, fileToUpload.Id)
                };

            // The result always reports success with status 200 and IsConversionNeeded false. The
            // upload URL is built from the same file id, and MimeType is copied from the file.
            var uploadInitResult = new MediaUploadInitResult
                {
                    IsConversionNeeded = false,
                    IsSucceeded = true,
                    Parameters = "dummyparam=dummyvalue",
                    StatusCode = 200,
                    UploadUrl = string.Format(AppGeneratedRequestUrls.MediaUploadUrl, fileToUpload.Id),
                    CompletionToken = completionToken,
                    MimeType = fileToUpload.MimeType
                };

            return serializationHelper.Serialize(uploadInitResult);
        }

        public string GenerateMediaConversionTokenJson()
        {
            // Uses the plain base token type, so the JSON has no name or status fields, only
            // header, method and URL.
            var conversionToken = CreateDummyToken<EditorServiceToken>("https://conversionservice.example/api/v1/job/init/");
            return serializationHelper.Serialize(conversionToken);
        }

        public string GenerateMeetingTokenJson()
        {
            var meetingToken = CreateMeetingToken();
            return serializationHelper.Serialize(meetingToken);
        }

        /// <summary>
        /// Serializes each token separately and wraps them in brackets joined by commas. Null
        /// entries are dropped, so an empty or all-null array gives "[]", and two tokens a and b
        /// give "[a,b]".
        /// </summary>
        private string GenerateJsonFromTokens(EditorServiceTokenWithName[] tokens)
        {
            var jsonAllTokens = new StringBuilder();

            jsonAllTokens.Append("[");
            jsonAllTokens.Append(string.Join(",", tokens.Where(token => token != null)
                                                        .Select(token => serializationHelper.Serialize(token))));
            jsonAllTokens.Append("]");
            return jsonAllTokens.ToString();
        }

        /// <summary>
        /// writer true gives Post with the writer name, and false gives Get with the reader name.
        /// Both use the presentation URL formatted with the lid.
        /// </summary>
        private EditorServiceTokenWithName CreateStorageAccessToken(string lid, bool writer)
        {
            var presentationToken = CreateDummyToken<EditorServiceTokenWithName>(string.Format(AppGeneratedRequestUrls.PresentationServiceUrl, lid));
            presentationToken.Method = writer ? HttpMethod.Post : HttpMethod.Get;
            presentationToken.Name = writer ? PresentationServiceWriterTokenName : PresentationServiceReaderTokenName;
            return presentationToken;
        }

        private EditorServiceTokenWithName CreateLegacyLogToken()
        {
            var loggerToken = CreateDummyToken<EditorServiceTokenWithName>("https://logger-app.example/log/");
            loggerToken.Name = LegacyLoggerTokenName;
            return loggerToken;
        }

        /// <summary>
        /// Fixed meeting URL, default Post method, named with the meeting token name.
        /// </summary>
        private EditorServiceTokenWithName CreateMeetingToken()
        {
            var meetingToken = CreateDummyToken<EditorServiceTokenWithName>("https://meetingservice.presenter.example/api/meeting/collab-policy/");
            meetingToken.Name = MeetingServiceTokenName;
            return meetingToken;
        }

        /// <summary>
        /// Creates and serializes in one step and keeps the factory's Post method, so it suits only
        /// tokens that need no further changes.
        /// </summary>
        private string CreateDummyTokenJson<T>(string appGeneratedUrl) where T : EditorServiceToken, new()
        {
            T nonSpecificToken = CreateDummyToken<T>(appGeneratedUrl);
            return serializationHelper.Serialize(nonSpecificToken);
        }

        /// <summary>
        /// The new() constraint lets any token subtype be built here. The URL is stored unchanged,
        /// and any Method set after this call replaces the default Post.
        /// </summary>
        private T CreateDummyToken<T>(string appGeneratedUrl) where T : EditorServiceToken, new()
        {
            T nonSpecificToken = new T();
            nonSpecificToken.Header = "dummy";
            nonSpecificToken.Method = HttpMethod.Post;
            nonSpecificToken.Url = appGeneratedUrl;
            return nonSpecificToken;
        }
    }
}
