using JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Core.Models.Sync
{
    /// <summary>
    /// Steps during a sync can be used to interpret the amount of progress that has been made.
    /// </summary>
    public enum SyncStep
    {
        /// <summary>
        /// No sync is actually running.
        /// </summary>
        None = 0,

        /// <summary>
        /// Before downloading the Lorvino it must be synced to a temp directory. This creates the directory.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Action, ObjectLogFieldValues.Directory)]
        [ErrorInformation(ErrorLogFieldValues.TempFolderCreationFailed)]
        CreateTempFolder,

        /// <summary>
        /// Downloads the Lorvino XML.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Downloading, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.DownloadXmlFailed)]
        DownloadXml,

        /// <summary>
        /// Converts from a future XML format to the current one.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Converting, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.ConvertXmlFailed)]
        ConvertXml,

        /// <summary>
        /// Parses the XML for resources.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Parsing, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.ParseXmlFailed)]
        ParseXml,

        /// <summary>
        /// Store the XML in the editor's environment.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Save, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.SaveXmlFailed)]
        SaveXml,

        /// <summary>
        /// Check the local availability of media files for this Lorvino.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Check, ObjectLogFieldValues.Availability)]
        [ErrorInformation(ErrorLogFieldValues.CheckMediaAvailabilityFailed)]
        CheckMediaAvailability,

        /// <summary>
        /// Downloads all the media files.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Downloading, ObjectLogFieldValues.MediaFiles)]
        [ErrorInformation(ErrorLogFieldValues.DownloadAllMediafilesFailed)]
        DownloadMediaFiles,

        /// <summary>
        /// Downloads a single media file.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Downloading, ObjectLogFieldValues.MediaFile)]
        [ErrorInformation(ErrorLogFieldValues.DownloadMediafilesFailed)]
        DownloadMediaFile,

        /// <summary>
        /// Downloads the fonts used.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Downloading, ObjectLogFieldValues.Fonts)]
        [ErrorInformation(ErrorLogFieldValues.DownloadFontsFailed)]
        DownloadFonts,

        /// <summary>
        /// Downloads the preview images for the outline.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Downloading, ObjectLogFieldValues.PreviewImages)]
        [ErrorInformation(ErrorLogFieldValues.DownloadThumbnailFailed)]
        DownloadThumbnail,

        /// <summary>
        /// Copies between the temp download folder and the resource folder.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Copy, ObjectLogFieldValues.Directory)]
        [ErrorInformation(ErrorLogFieldValues.InstallDirectoryCopyFailed)]
        CopyToFinalFolder,

        /// <summary>
        /// Connects to the meeting in consumer mode.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Connect, ObjectLogFieldValues.Server)]
        [ErrorInformation(ErrorLogFieldValues.ConnectToMeetingServiceFailed)]
        ConnectToMeetingService,

        /// <summary>
        /// Checks if the hash of the local Lorvino is the same as the hash of the Lorvino on the server.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Check, ObjectLogFieldValues.LocalLorvinoHash)]
        [ErrorInformation(ErrorLogFieldValues.CheckHashFailed)]
        CheckOnlineLorvinoHash,

        /// <summary>
        /// Reads the Lorvino XML and analyzes it.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Reads, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.ParseServerLorvinoForMissingFilesFailed)]
        ReadXmlForUpload,

        /// <summary>
        /// Checks if resources are available online.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Check, ObjectLogFieldValues.RemoteAvailability)]
        [ErrorInformation(ErrorLogFieldValues.CheckRemoteFileAvailabilityFailed)]
        CheckOnlineMediaAvailability,

        /// <summary>
        /// Uploads media files to the media files endpoint.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Uploading, ObjectLogFieldValues.MediaFiles)]
        [ErrorInformation(ErrorLogFieldValues.UploadAllMissingFilesToServerFailed)]
        UploadMediaFiles,

        /// <summary>
        /// Uploads a media file to the media files endpoint.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Uploading, ObjectLogFieldValues.MediaFile)]
        [ErrorInformation(ErrorLogFieldValues.UploadAllMissingFilesToServerFailed)]
        UploadMediaFile,

        /// <summary>
        /// Uploads the Lorvino XML.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Uploading, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.UploadServerLorvinoFailed)]
        UploadXml,

        /// <summary>
        /// Saves the Xml that was uploaded.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Saving, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.SaveUploadedXmlFailed)]
        SaveUploadedXml,

        /// <summary>
        /// Uploads preview images (thumbnails) to the thumbnail endpoint.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Uploading, ObjectLogFieldValues.PreviewImages)]
        [ErrorInformation(ErrorLogFieldValues.UploadThumbnailsFailed)]
        UploadThumbnails,

        /// <summary>
        /// Associates the remote Lorvino with the user folder.
        /// </summary>
        [LogInformation(ActionLogFieldValues.AddE, ObjectLogFieldValues.Lorvino)]
        [ErrorInformation(ErrorLogFieldValues.CreateAndAssociateRemoteLorvinoToFolderFailed)]
        AddToFolder,

        /// <summary>
        /// Creates a new remote Lorvino.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Create, ObjectLogFieldValues.Lorvino)]
        [ErrorInformation(ErrorLogFieldValues.CreateNewRemoteLorvinoFailed)]
        CreateRemoteLorvino,

        /// <summary>
        /// Uploads the Lorvino XML to the coedit server.
        /// </summary>
        [LogInformation(ActionLogFieldValues.UploadingToCoeditServer, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.UploadToCoeditServerFailed)]
        UploadXmlToCoeditServer,

        /// <summary>
        /// Ensures that JSON media files are converted to JPEG files.
        /// </summary>
        [LogInformation(ActionLogFieldValues.ConvertExistedOrEdited, ObjectLogFieldValues.ConvertedMediaJson)]
        [ErrorInformation(ErrorLogFieldValues.ConvertJsonMediaFilesToJpegFailed)]
        ConvertMedia
    }
}
