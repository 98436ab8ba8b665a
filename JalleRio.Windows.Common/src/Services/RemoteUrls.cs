/*
 * Collects the web addresses the client uses for the server, its CDN and side services, plus a few
 * key strings. Most addresses are compile-time constants built by appending a path to BaseUrl.
 * Some are absolute strings for other hosts or hard-coded full URLs. Entries with {0} or {1} are
 * format templates, so callers fill in path segments, for example with string.Format, before
 * sending a request.
 */
using Caliburn.Micro;
using System;

namespace JalleRio.Windows.Common.Services
{
    public static class RemoteUrls
    {
        /// <summary>
        /// BaseUrl is a const, so it already has its value here even though it is declared further
        /// down; the Uri is built once when the type initializes.
        /// </summary>
        public static readonly Uri BaseUri = new Uri(RemoteUrls.BaseUrl);

        /// <summary>
        /// Written out separately from BaseUrl, so a change of host must update both.
        /// </summary>
        public const string CsrfCookieDomain = ".slidehub.example";

        public const string BaseUrl = "https://slidehub.example";

        public const string LoginUrl = BaseUrl + "/api/v2/auth/login/";

        public const string FacebookLoginUrl = BaseUrl + "/api/desktop/login_facebook/json/";

        public const string GetAccountUrl = BaseUrl + "/api/desktop/license/json/";

        /// <summary>
        /// The token goes straight after the trailing slash with nothing following it, e.g. token
        /// abc gives .../api/v2/auth/login/abc.
        /// </summary>
        public const string LoginWithTokenUrl = BaseUrl + "/api/v2/auth/login/{0}";

        public const string RefreshTokenOptionalUrl = BaseUrl + "/api/v2/auth/optional/";

        public const string RefreshTokenRequiredUrl = BaseUrl + "/api/v2/auth/required/";

        public const string PresentationService = BaseUrl + "/api/v4/presentation/";

        public const string Presentation = PresentationService + "{0}/";

        public const string CreateLorvinoUrl = BaseUrl + "/api/v4/presentation/create/";

        public const string HsLoggerTokenUrl = BaseUrl + "/api/token/log/json/";

        public const string HsLegacyLoggerTokenUrl = BaseUrl + "/api/token/log/";

        /// <summary>
        /// A separate host, not built from BaseUrl.
        /// </summary>
        public const string GlassBoxLoggerUrl = "https://bandar-logger.slidehub.example/log/json/";

        public const string DesktopFeedbackServiceUrl = BaseUrl + "/support/api/desktop-feedback";

        public const string CdnUrl = "https://cdn-a.slidehub.example/";

        /// <summary>
        /// Four roots: keg and src each appear both plain and with a -cors suffix.
        /// </summary>
        public static readonly string[] NormalFontUrls = new string[]
        {
            CdnUrl + "fonts/keg/",
            CdnUrl + "fonts/keg-cors/",
            CdnUrl + "fonts/src/",
            CdnUrl + "fonts/src-cors/"
        };

        /// <summary>
        /// Three roots, unlike the list above: the plain fonts/ folder sits between keg and src,
        /// and no -cors variant is present.
        /// </summary>
        public static readonly string[] FontDownloadUrls = new string[]
        {
            CdnUrl + "fonts/keg/",
            CdnUrl + "fonts/",
            CdnUrl + "fonts/src/",
        };

        /// <summary>
        /// Same value as FlashUiFontUrl below; the two are separate constants, so changing one does
        /// not change the other.
        /// </summary>
        public const string FontUrlBase = CdnUrl + "fonts/";

        public const string FlashUiFontUrl = CdnUrl + "fonts/";

        public const string GroupServiceBaseUrl = "https://gs.slidehub.example/api/v1/group/";

        public const string GroupServiceCrudUrl = GroupServiceBaseUrl + "{0}/";

        /// <summary>
        /// Two placeholders: {0} follows group/ and {1} follows prezis/, filled in that order.
        /// </summary>
        public const string GroupServicePrezisUrl = GroupServiceBaseUrl + "{0}/prezis/{1}/";

        public const string GetFolderLorvinoListUrl = BaseUrl + "/api/v2/group/{0}/prezis/";

        /// <summary>
        /// The RemoteUrls. prefix and the bare BaseUrl name the same constant.
        /// </summary>
        public const string AddObjectToPersonalLibraryTokenUrl = RemoteUrls.BaseUrl + "/api/token/objectlibraryservice/create/";

        public const string DeleteObjectFromPersonalLibraryTokenRequestUrl = RemoteUrls.BaseUrl + "/api/token/objectlibraryservice/{0}/delete/";

        public const string ListPersonalLibraryTokenUrl = RemoteUrls.BaseUrl + "/api/token/objectlibraryservice/list/";

        public const string FrameRecommendationTokenUrl = BaseUrl + "/api/token/framerecommendation/";

        public const string InsertRecommendedFrameTokenUrl = BaseUrl + "/api/token/snippetcontent/{0}/";

        public const string FrameSearchTokenUrl = BaseUrl + "/api/token/search/snippet/";

        public const string ImageRecommendationTokenUrl = BaseUrl + "/api/token/imagerecommendation/";

        public const string ImageSearchTokenUrl = BaseUrl + "/api/token/search/image/";

        public const string StylesInformationUrl = BaseUrl + "/api/styles/v2/";

        public const string StyleUrl = BaseUrl + "/api/style/v2/";

        public const string ListUserStylesTokenUrl = BaseUrl + "/api/token/themeservice/list/";

        public const string CreateUserStyleTokenUrl = BaseUrl + "/api/token/themeservice/create/";

        public const string DeleteUserStyleTokenUrl = BaseUrl + "/api/token/themeservice/{0}/delete/";

        public const string TokenStorageRead = RemoteUrls.BaseUrl + "/api/v3/presentation/token/storage/{0}/read/";

        public const string TokenStorageWrite = RemoteUrls.BaseUrl + "/api/v3/presentation/token/storage/{0}/write/";

        public const string TokenStoragePreviewWrite = RemoteUrls.BaseUrl + "/api/v3/presentation/token/storage/{0}/write/preview/";

        public const string TokenStorageVersion = RemoteUrls.BaseUrl + "/api/token/storage/{0}/version/";

        public const string GetLorvinoXmlHashUrl = BaseUrl + "/api/desktop/hash/json/";

        public const string MediaAvailabilityUrl = BaseUrl + "/api/desktop/media_available/json/";

        public const string MediaUploadTokenUrl = BaseUrl + "/backend/upload/token/desktop/";

        public const string MediaConversionTokenUrl = BaseUrl + "/backend/conversion/urlconv/desktop/";

        public const string GetUserSettingsUrl = BaseUrl + "/api/usersettings/";

        public const string SetUserSettingsUrl =  BaseUrl + "/api/usersettings/set/";

        public const string PrivateUserSettingsUrl =  BaseUrl + "/api/v4/usersettings/{0}/";

        /// <summary>
        /// The query string is already part of the template, so any extra parameters must be joined
        /// with &amp; rather than ?.
        /// </summary>
        public const string MeetingServiceTokenUrl = RemoteUrls.BaseUrl + "/api/v1/token/{0}/meeting/token/?format=json";

        public const string SetPrivacyUrl = RemoteUrls.BaseUrl + "/api/presentations/privacy/";

        public const string GetSharingInformationUrl = RemoteUrls.BaseUrl + "/api/presentations/{0}/sharing_info/";

        public const string UnsubscribeCollaboratorUrl = RemoteUrls.BaseUrl + "/api/presentations/share/unsubscribe/";

        public const string SetSharePermissionsUrl = RemoteUrls.BaseUrl + "/api/presentations/setpermission/";

        /// <summary>
        /// Absolute addresses for other hosts; moving BaseUrl leaves them unchanged.
        /// </summary>
        public const string GetLorvinoUserContactListUrl = "https://contacts.slidehub.example/contacts/";

        public const string GetFollowUrl = BaseUrl + "/lorvino/backend/action/collab/";

        public const string GetPresentationParticipantsUrl = "https://follow.slidehub.example/api/v1/follow/participants";

        /// <summary>
        /// These are plain key strings, not addresses, and take no part in URL building.
        /// </summary>
        public const string FirstNameKey = "firstname";
        public const string LastNameKey = "lastname";
        public const string LicenseKey = "type";
        public const string EmailKey = "email";
        public const string UseSslKey = "use_ssl";

        public const string UserId = "user_id";

        /// <summary>
        /// Written out in full rather than built from BaseUrl, so the entries from here to
        /// PitchLorvinoShareUrl keep this host even if BaseUrl changes.
        /// </summary>
        public const string PitchShareInformationUrl = "https://slidehub.example/api/v1/share/{0}/permissions/";

        public const string PithOrganizationPermissionUrl = "https://slidehub.example/api/v1/share/{0}/organization-permission/";

        public const string PitchLorvinoUrl = "https://slidehub.example/p/{0}/";

        /// <summary>
        /// Same address as PitchLorvinoUrl plus a #share fragment; browsers do not send fragments
        /// to the server.
        /// </summary>
        public const string PitchLorvinoShareUrl = "https://slidehub.example/p/{0}/#share";

        public const string ShareLink = RemoteUrls.BaseUrl + "/view/{0}/";

        public const string LinkService = RemoteUrls.BaseUrl + "/api/v1/prezilink/";

        public const string LinkServiceWithId = RemoteUrls.BaseUrl + "/api/v1/prezilink/{0}/";

        public const string GoogleClientIdService = RemoteUrls.BaseUrl + "/api/v1/socialauth/desktop/client-id/google/";

        public const string GoogleAuthService = RemoteUrls.BaseUrl + "/api/v1/socialauth/desktop/complete/google/";

        public const string PithcMeetingTokenCreateUrl = BaseUrl + "/api/v2/meetingtoken/";

        public const string PitchMeetingTokenInvalidateUrl = BaseUrl + "/api/v2/meetingtoken/invalidate/";

        public const string PitchMeetingFetchUrl = BaseUrl + "/api/v2/meeting/{0}/join/";

        public const string PitchMeetingChangeNameUrl = BaseUrl + "/api/v2/settingspage/users/me/change-username/";

        public const string CommentBaseUrl = RemoteUrls.BaseUrl + "/api/v1/comment/";

        /// <summary>
        /// {0} follows comment/ and {1} takes the next segment; GetComments below uses only the
        /// first.
        /// </summary>
        public const string ExecuteOnComment = RemoteUrls.BaseUrl + "/api/v1/comment/{0}/{1}/";

        public const string GetComments = RemoteUrls.BaseUrl + "/api/v1/comment/{0}/";

        /// <summary>
        /// Unlike the entries around them, these are static fields, not const: they are set during
        /// type initialization and can be reassigned at run time.
        /// </summary>
        public static string StoryboardUrl = RemoteUrls.BaseUrl + "/api/v2/storyboard/{0}/";
        public static string AnalyticsUrl = string.Format("{0}{1}", RemoteUrls.BaseUrl, "/api/v2/insights/view-statistics/");

        /// <summary>
        /// Private roots that exist only to compose the public template addresses below.
        /// </summary>
        private const string TemplateBaseUrl = BaseUrl + "/api/v2/templates/";

        private const string TemplateAssetsBaseUrl = "https://next-templates.slidehub.example/";

        /// <summary>
        /// Appends a fixed 1/ segment to the templates root.
        /// </summary>
        public const string TemplateServiceUrl = TemplateBaseUrl + "1/";

        public const string TemplateCategoriesUrl = TemplateBaseUrl + "categories/";

        public const string TemplateColorsUrl = TemplateBaseUrl + "colors/";

        public const string TemplateXmlUrl = TemplateAssetsBaseUrl + "xml/";

        public const string TemplatePreviewXmlUrl = TemplateAssetsBaseUrl + "preview-xml/";

        public const string TemplateThumbnailsUrl = TemplateAssetsBaseUrl + "thumbnails/";

        public const string TemplateThemeThumbnailsUrl = TemplateAssetsBaseUrl + "theme-thumbnails/";

        public const string PitchCoeditTokenUrl = "https://editorsessionregistry.slidehub.example/api/meeting/collab-policy-auth/";

        /// <summary>
        /// {0} is the whole host name, not a path, so this address has no fixed host; {1} is the
        /// path segment after presentation/.
        /// </summary>
        public const string PitchCoeditLorvinoXmlSyncUrl = "https://{0}/api/v1/presentation/{1}/sync";
    }
}
