/*
 * Holds the string keys of structured log fields and a helper that turns booleans into the "y"/"n"
 * values used for yes/no fields. The structured log entry extensions add fields under these keys
 * through AddField. Each constant's string, not its member name, is what appears in emitted logs.
 * Renaming a member leaves logs unchanged, while editing a string changes the field name that log
 * readers see.
 */
using System;

namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    /// <summary>
    ///     Defines extensions that convert booleans to log field values.
    /// </summary>
    public static class BooleanExtensions {
        /// <summary>
        /// Single-letter values keep yes/no fields short; ToYesOrNoLogFieldValues is their only
        /// reader.
        /// </summary>
        private const string YesValue = "y";
        private const string NoValue = "n";

        /// <summary>
        ///     Converts a boolean to a string that represents it in yes/no.
        /// </summary>
        /// <param name="value">The value to convert.</param>
        /// <returns>
        ///     "y" if <paramref name="value" /> is <c>true</c>; otherwise "n".
        /// </returns>
        public static string ToYesOrNoLogFieldValues(this bool value) {
          return value ? YesValue : NoValue;
        }
    }

    /// <summary>
    /// Only the string values matter in output, and two members with the same string address one
    /// field: Source and LegacySource are both "source". Several values differ from their member
    /// names, such as ViewerIdentificationRequired as "viewer_identification" and LegacyOid as
    /// "lorvino_id".
    /// </summary>
    public class LogFieldKeys
    {
        /// <summary>
        /// Category and Action, like DebugType's "_type", carry a leading underscore that the other
        /// keys do not.
        /// </summary>
        public const string Category = "_category";

        public const string Action = "_action";

        public const string Object = "object";

        public const string Trigger = "trigger";

        public const string Platform = "platform";

        public const string OsVersion = "os_version";

        public const string ClientDateTime = "client_datetime";

        public const string SessionId = "session_id";

        public const string DesktopSessionId = "desktop_session_id";

        public const string AppVersion = "app_version";

        public const string AppLanguage = "app_language";

        public const string NetworkStatus = "network_status";

        public const string UserId = "user_id";

        /// <summary>
        /// Written together with LorvinoLocalId by WithLorvinoIds, which adds both keys on every
        /// call so regular and error entries carry the same pair even when one id is null.
        /// </summary>
        public const string LorvinoOid = "lorvino_oid";

        public const string FolderUuid = "folder_uuid";

        public const string LorvinoLocalId = "lorvino_local_id";

        public const string Product = "product";

        public const string Event = "event";

        public const string LorvinoType = "lorvino_type";

        public const string UserRights = "user_rights";

        public const string LorvinoOwnership = "lorvino_ownership";

        public const string LorvinoPrivacy = "lorvino_privacy";

        /// <summary>
        /// Set by LogWithStatus, where a Failed value also switches the entry to LogError.
        /// </summary>
        public const string Status = "status";

        /// <summary>
        /// Filled by both WithErrorCode overloads, by LogError when it gets a non-null code, and by
        /// WithConditionalErrorCode and WithErrorCodeIfAny when their conditions hold.
        /// </summary>
        public const string ErrorCode = "errorcode";

        /// <summary>
        /// Set by WithErrorMessage, and separate from ExceptionMessage, which comes only from an
        /// exception.
        /// </summary>
        public const string ErrorMessage = "errormessage";

        /// <summary>
        /// ExceptionMessage, ExceptionType and StackTrace are added together by
        /// WithExceptionInformationIfNotNull for any non-null exception; the message includes the
        /// first inner exception's message in brackets.
        /// </summary>
        public const string ExceptionMessage = "exceptionmessage";

        /// <summary>
        /// Added as an int only when the exception or its direct inner exception is an
        /// EnsureSuccessStatusCodeException; otherwise absent.
        /// </summary>
        public const string HttpStatusCode = "httpstatuscode";

        public const string View = "view";

        public const string SelectedFilter = "selectedfilter";

        public const string NumberOfPrezis = "numberofprezis";

        public const string DeviceId = "device_id";

        public const string RenamePreviousTitle = "rename_previous_title";

        public const string RenameNewTitle = "rename_new_title";

        public const string AuthType = "auth_type";

        public const string FontName = "fontname";

        public const string NumberOfMissingFonts = "numberofmissingfonts";

        public const string NumberOfExsitingFonts = "numberofexsitingfonts";

        public const string NumberOfSuccessfullyDownloadedFonts = "numberofsuccessfullydownloadedfonts";

        public const string UpdateTo = "update_to";

        public const string ProcessId = "process_id";

        public const string Type = "type";

        /// <summary>
        /// Full type name of the exception, with its first inner exception's type in brackets when
        /// there is one.
        /// </summary>
        public const string ExceptionType = "exceptiontype";

        /// <summary>
        /// Stack trace text; for an AggregateException each inner exception's type and trace are
        /// appended after the outer trace.
        /// </summary>
        public const string StackTrace = "stacktrace";

        public const string NumberOfRetries = "number_of_retries";

        public const string NumberOfMediaFiles = "number_of_mediafiles";

        public const string JobType = "jobtype";

        public const string FileName = "filename";

        public const string FileSize = "filesize";

        /// <summary>
        /// The SpeedTest_ prefix does not appear in the logged keys; these four log as "frames",
        /// "average", "p95" and "lag".
        /// </summary>
        public const string SpeedTest_Frames = "frames";

        public const string SpeedTest_AverageFps = "average";

        public const string SpeedTest_Frame95 = "p95";

        public const string SpeedTest_LaggingFrames = "lag";

        /// <summary>
        /// The Legacy members log under short names; LegacyOid's "lorvino_id" is a different field
        /// from LorvinoOid's "lorvino_oid".
        /// </summary>
        public const string LegacyEncodedData = "data";

        public const string LegacyOid = "lorvino_id";

        /// <summary>
        /// Same string as Source, so either member writes the same field.
        /// </summary>
        public const string LegacySource = "source";

        public const string SelectedLanguage = "selectedlanguage";

        public const string Url = "url";

        public const string ReasonPhrase = "reason_phrase";

        public const string LorvinoAuthSha = "lorvino_auth_sha";

        public const string LorvinoAuthCookieIsInvalid = "auth_cookie_validiy";

        public const string Hash = "hash";

        public const string UploadedHash = "uploaded_hash";

        public const string OnlineVersion = "online_version";

        public const string SyncedVersion = "synced_version";

        public const string LorvinoXmlHashToUpload = "lorvino_xml_hash_to_upload";

        public const string IsEditorOpened = "is_editor_opened";

        public const string SaveStatus = "save_status";

        public const string XmlHash = "xml_hash";

        public const string XmlRevision = "xml_revision";

        public const string VersionFromServer = "version_from_server";

        public const string MakeACopyStep = "make_a_copy_step";

        /// <summary>
        /// Written by WithFeature and checked by WithFeatureIfNotExists, which adds a feature only
        /// when this key is absent.
        /// </summary>
        public const string Feature = "feature";

        public const string OnlinePrivacyLevel = "online_privacy_level";

        public const string ReusableCheckboxState = "reusable_checkbox_state";

        public const string LorvinoPermissionChangeStatus = "lorvino_permission_change_status";

        public const string IsContact = "is_contact";

        public const string IsLorvinoUser = "is_lorvino_user";

        public const string Email = "email";

        public const string CollaboratorRole = "collaborator_role";

        public const string ShareDialogOpenSource = "share_dialog_open_source";

        public const string CollaboratorUserId = "collaborator_user_id";

        public const string Name = "name";

        public const string NewName = "new_name";

        public const string IsEditor = "is_editor";

        public const string IsShareDialog = "is_share_dialog";

        public const string UploadIsBlocked = "upload_is_blocked";

        public const string PortablePlatforms = "portable_platforms";

        public const string NumLocalLorvinoOwn = "num_local_lorvino_own";

        public const string NumSyncedLorvinoOwn = "num_synced_lorvino_own";

        public const string PreviousDesktopVersion = "previous_desktop_version";

        public const string WriteTextFileStep = "write_text_file_step";

        public const string RecoverFromWriteFaliureStep = "recover_from_write_faliure_step";

        public const string Count = "count";

        public const string OrganizationId = "organization_id";

        public const string UploadType = "upload_type";

        public const string OpeningMode = "opening_mode";

        public const string AuthenticationPhase = "auth_phase";

        public const string MediaDownloadResult = "media_download_result";

        public const string LinkId = "link_id";

        public const string LinkName = "link_name";

        public const string Confirm = "confirm";

        public const string ResetAnalytics = "reset_analytics";

        public const string NewValue = "new_value";

        public const string AnalyticsEnabled = "analytics_enabled";

        public const string ViewerIdentificationRequired = "viewer_identification";

        public const string IsOnboarding = "is_onboarding";

        public const string WebExceptionStatus = "web_exception_status";

        public const string ResponseString = "response_string";

        public const string IsSingleUserLicense = "is_single_user_license";

        public const string IsGroupAdmin = "is_group_admin";

        public const string LinesVisible = "lines_visible";

        public const string CancelConfirmed = "cancel_confirmed";

        public const string Folder = "folder";

        /// <summary>
        /// Logged as "_type" and given the fixed value "debug" by WithDebugField; a different field
        /// from Type, which is logged as "type".
        /// </summary>
        public const string DebugType = "_type";

        public const string CoreCanCreate = "core_can_create";

        public const string PitchCanCreate = "pitch_can_create";

        public const string Source = "source";

        public const string LicenseTypeOid = "license_type_oid";

        public const string ActiveTime = "active_time";

        public const string SsoProvider = "sso_provider";
        
        public const string PaywallFeature = "paywall_feature";

        public const string IsFullScreen = "is_full_screen";

        public const string LorvinoOwnerId = "lorvino_owner_id";

        public const string TemplateId = "template_id";

        public const string SkillLevel = "skill_level";

        public const string CategoryName = "category_name";

        public const string CategorySequence = "category_sequence";

        public const string FilteredColorName = "filtered_color_name";

        public const string FilterSequence = "filter_sequence";

        public const string UpdatedAt = "updated_at";

        public const string SevenZipExitCode = "seven_zip_exit_code";

        public const string SevenZipErrorMessage = "seven_zip_error_message";

        /// <summary>
        /// Holds the IsNoAvailableSpace result when an IOException is the exception or its direct
        /// inner exception; absent for other exceptions.
        /// </summary>
        public const string IsNoSpaceAvailable = "is_no_space_available";

        public const string LoadingTime = "loading_time";

        public const string NativeLorvinoLoadingStatus = "native_lorvino_loading_status";

        public const string OldCollaboratorRole = "old_collaborator_role";

        public const string NewCollaboratorRole = "new_collaborator_role";

        public const string OldOrganizationRole = "old_organization_role";

        public const string NewOrganizationRole = "new_organization_role";

        public const string NewSwitcher = "new_switcher";

        public const string OldSwitcher = "old_switcher";
        public const string RoleScope = "role_scope";
    }
}
