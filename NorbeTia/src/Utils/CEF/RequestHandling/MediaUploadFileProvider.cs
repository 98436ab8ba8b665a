/*
 * Writes the file content of a multipart upload body to a temporary file in the user cache folder
 * and deletes that file later. Both operations build the same path from the upload's Id and the
 * extension of its current Path; the lid argument does not affect the path. Creation points
 * file.Path at the new file, which keeps its extension, so a later delete computes the same path.
 */
using System.IO;
using NorbeTia.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Interfaces.IO;
using Xilium.CefGlue;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    public class MediaUploadFileProvider: IMediaUploadFileProvider
    {
        private readonly IFileManager fileManager;
        private readonly IUserStoragePathProvider userStoragePathProvider;
        private readonly IContentFromMultipartUpload fileContentFromMultipartUpload;

        public MediaUploadFileProvider(IFileManager fileManager, IUserStoragePathProvider userStoragePathProvider, IContentFromMultipartUpload fileContentFromMultipartUpload)
        {
            this.fileManager = fileManager;
            this.userStoragePathProvider = userStoragePathProvider;
            this.fileContentFromMultipartUpload = fileContentFromMultipartUpload;
        }

        /// <summary>
        /// Returns true only when content was extracted and the write succeeded. Otherwise
        /// file.Path is left unchanged.
        /// </summary>
        public bool CreateTemporaryFileIfPostDataContainsFileContent(CefPostData postData, EditorMediaUploadFile file, Lid lid)
        {
            var filePath = GetTempFilePath(file, lid);
            var binaryData = fileContentFromMultipartUpload.Get(postData);


            if(binaryData != null && fileManager.WriteFile(filePath, binaryData))
            {
                file.Path = filePath;
                return true;
            }

            return false;
        }

        public void DeleteTemporaryFileIfAny(EditorMediaUploadFile file, Lid lid)
        {
            var filePath = GetTempFilePath(file, lid);

            if(fileManager.FileExists(filePath))
            {
                fileManager.DeleteFile(filePath);
            }
        }

        /// <summary>
        /// Example: Id 42 with Path "C:\pics\cat.png" gives "&lt;cache&gt;\42.png". A path without
        /// an extension gives "&lt;cache&gt;\42", because a missing or null extension formats as
        /// nothing.
        /// </summary>
        public virtual string GetTempFilePath(EditorMediaUploadFile file, Lid lid)
        {
            var basePath = userStoragePathProvider.GetCachePath();
            var extension = Path.GetExtension(file.Path);

            return Path.Combine(basePath, string.Format("{0}{1}", file.Id, extension));
        }
    }
}
