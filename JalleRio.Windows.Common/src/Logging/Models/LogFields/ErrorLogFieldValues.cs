/*
 * Names kinds of error for logging. Unlike the neighbouring enums, no member here carries a
 * LogFieldValue attribute, so any text derived from a value can only come from the member name
 * itself. Numbers follow declaration order from zero, so inserting a member shifts every later
 * one.
 */
namespace JalleRio.Windows.Common.Logging.Models.LogFields
{
    public enum ErrorLogFieldValues
    {
        /// <summary>
        /// None is 0, so an unset or default ErrorLogFieldValues reads as no error.
        /// </summary>
        None,

        Exception,

        MissingOid,

        UserNamePasswordAuthenticationFailed,

        AuthenticationTokenRefreshFailed,

        UserAccountRefreshFailed,

        RemoteLorvinoListNull,

        LorvinoCardViewModelNull,

        LorvinoDescriptorNull,

        FontNameIsNullOrEmpty,

        DownloadedFontInformationJsonIsNullOrZeroBytes,

        DownloadedFontInformationJsonNullOrEmptyString,

        FontFamiliesIsNull,

        FontInformationIsNull,

        SomeFontsAreNotDownloaded,

        DownloadedFontIsNullOrZeroBytes,

        UpdaterProcessFailed,

        TempFolderCreationFailed,

        LorvinoXmlDownloadFailed,

        PdomServiceCannotConvertXml,

        PdomServiceCannotParseXml,

        LorvinoXmlSaveFailed,

        CheckMediaAvailabilityFailed,

        DownloadMediaFilesFailed,

        DownloadFontsFailed,

        DownloadThumbnailFailed,

        MoveTempContentToFinalFolderFailed,

        LorvinoTitleIsNullOrEmpty,

        CheckOnlineLorvinoHashFailed,

        CheckOnlineMediaAvailabilityFailed,

        UploadMediaFilesFailed,

        UploadMediaFileFailed,

        UploadXmlFailed,

        UploadThumbnailsFailed,

        ReadXmlForUploadFailed,

        CreateRemoteLorvinoFailed,

        SaveUploadedXmlFailed,

        DownloadMediaFileFailed,

        ConflictDetectedByLorvinoHash,

        AddToFolderFailed,

        UploadMediaFileMissing,

        DownloadMediaFileNotFound,

        DownloadMediaFileAccessDenied,

        UploadXmlToCoeditServerFailed,

        LorvinoDescriptorSaveFailed,

        CoeditSessionStateSaveFailed,

        ConnectToMeetingServiceFailed,

        ConvertMediaFailed,
        /// <summary>
        /// From here the members sit on consecutive lines with no blank lines between them. This is
        /// layout only, and the numbering carries on as before.
        /// </summary>
        EmptyResult,
        DownloadFailed,
        ListIsNull,
        ItemsIsNull,
        HardError,
        SoftError,
        /// <summary>
        /// Nothing is a separate member from None, with a different number; only None is 0.
        /// </summary>
        Nothing,
        AuthExpiredAndRetried,
        NoLorvinoCardViewModel,
        /// <summary>
        /// Unknown is not the default; that is None.
        /// </summary>
        Unknown,
        ServerChanges,
        UploadNotFound,
        DownloadOrAccessFail,
        DownloadReadFail,
        RefreshSessionDataFailed,
        RefreshUserAccountRequestFailed,
        /// <summary>
        /// This is the last member. Adding after it keeps all earlier numbers unchanged.
        /// </summary>
        WrongUserOrPassword,
    }
}
