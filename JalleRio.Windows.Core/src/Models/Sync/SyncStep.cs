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
        [LogInformation(ActionLogFieldValues.Create, ObjectLogFieldValues.Folder)]
        [ErrorInformation(ErrorLogFieldValues.TempFolderCreationFailed)]
        CreateTempFolder,

        /// <summary>
        /// Downloads the Lorvino XML.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Download, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.LorvinoXmlDownloadFailed)]
        DownloadXml,

        /// <summary>
        /// Converts from a future XML format to the current one.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Convert, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.PdomServiceCannotConvertXml)]
        ConvertXml,

        /// <summary>
        /// Parses the XML for resources.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Parse, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.PdomServiceCannotParseXml)]
        ParseXml,

        /// <summary>
        /// Store the XML in the editor's environment.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Save, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.LorvinoXmlSaveFailed)]
        SaveXml,

        /// <summary>
        /// Check the local availability of media files for this Lorvino.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Check, ObjectLogFieldValues.MediaAvailability)]
        [ErrorInformation(ErrorLogFieldValues.CheckMediaAvailabilityFailed)]
        CheckMediaAvailability,

        /// <summary>
        /// Downloads all the media files.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Download, ObjectLogFieldValues.MediaFiles)]
        [ErrorInformation(ErrorLogFieldValues.DownloadMediaFilesFailed)]
        DownloadMediaFiles,

        /// <summary>
        /// Downloads a single media file.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Download, ObjectLogFieldValues.MediaFile)]
        [ErrorInformation(ErrorLogFieldValues.DownloadMediaFileFailed)]
        DownloadMediaFile,

        /// <summary>
        /// Downloads the fonts used.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Download, ObjectLogFieldValues.FontList)]
        [ErrorInformation(ErrorLogFieldValues.DownloadFontsFailed)]
        DownloadFonts,

        /// <summary>
        /// Downloads the preview images for the outline.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Download, ObjectLogFieldValues.Preview)]
        [ErrorInformation(ErrorLogFieldValues.DownloadThumbnailFailed)]
        DownloadThumbnail,

        /// <summary>
        /// Copies between the temp download folder and the resource folder.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Copy, ObjectLogFieldValues.Folder)]
        [ErrorInformation(ErrorLogFieldValues.MoveTempContentToFinalFolderFailed)]
        CopyToFinalFolder,

        /// <summary>
        /// Connects to the meeting in consumer mode.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Connect, ObjectLogFieldValues.MeetingService)]
        [ErrorInformation(ErrorLogFieldValues.ConnectToMeetingServiceFailed)]
        ConnectToMeetingService,

        /// <summary>
        /// Checks if the hash of the local Lorvino is the same as the hash of the Lorvino on the server.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Check, ObjectLogFieldValues.OnlineHash)]
        [ErrorInformation(ErrorLogFieldValues.CheckOnlineLorvinoHashFailed)]
        CheckOnlineLorvinoHash,

        /// <summary>
        /// Reads the Lorvino XML and analyzes it.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Load, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.ReadXmlForUploadFailed)]
        ReadXmlForUpload,

        /// <summary>
        /// Checks if resources are available online.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Check, ObjectLogFieldValues.OnlineMediaAvailability)]
        [ErrorInformation(ErrorLogFieldValues.CheckOnlineMediaAvailabilityFailed)]
        CheckOnlineMediaAvailability,

        /// <summary>
        /// Uploads media files to the media files endpoint.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Upload, ObjectLogFieldValues.MediaFiles)]
        [ErrorInformation(ErrorLogFieldValues.UploadMediaFilesFailed)]
        UploadMediaFiles,

        /// <summary>
        /// Uploads a media file to the media files endpoint.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Upload, ObjectLogFieldValues.MediaFile)]
        [ErrorInformation(ErrorLogFieldValues.UploadMediaFileFailed)]
        UploadMediaFile,

        /// <summary>
        /// Uploads the Lorvino XML.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Upload, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.UploadXmlFailed)]
        UploadXml,

        /// <summary>
        /// Saves the Xml that was uploaded.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Save, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.SaveUploadedXmlFailed)]
        SaveUploadedXml,

        /// <summary>
        /// Uploads preview images (thumbnails) to the thumbnail endpoint.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Upload, ObjectLogFieldValues.Preview)]
        [ErrorInformation(ErrorLogFieldValues.UploadThumbnailsFailed)]
        UploadThumbnails,

        /// <summary>
        /// Associates the remote Lorvino with the user folder.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Add, ObjectLogFieldValues.Lorvino)]
        [ErrorInformation(ErrorLogFieldValues.AddToFolderFailed)]
        AddToFolder,

        /// <summary>
        /// Creates a new remote Lorvino.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Create, ObjectLogFieldValues.Lorvino)]
        [ErrorInformation(ErrorLogFieldValues.CreateRemoteLorvinoFailed)]
        CreateRemoteLorvino,

        /// <summary>
        /// Uploads the Lorvino XML to the coedit server.
        /// </summary>
        [LogInformation(ActionLogFieldValues.UploadToCoeditServer, ObjectLogFieldValues.Xml)]
        [ErrorInformation(ErrorLogFieldValues.UploadXmlToCoeditServerFailed)]
        UploadXmlToCoeditServer,

        /// <summary>
        /// Ensures that JSON media files are converted to JPEG files.
        /// </summary>
        [LogInformation(ActionLogFieldValues.Convert, ObjectLogFieldValues.MediaFiles)]
        [ErrorInformation(ErrorLogFieldValues.ConvertMediaFailed)]
        ConvertMedia
    }
}
