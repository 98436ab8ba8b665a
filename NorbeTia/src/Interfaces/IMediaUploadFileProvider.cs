/*
 * Writes file content found in CEF post data to a temporary file for an editor media upload,
 * reporting whether it did so, and deletes that file if one exists.
 */
using Xilium.CefGlue;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

namespace NorbeTia.Interfaces
{
    public interface IMediaUploadFileProvider
    {
        bool CreateTemporaryFileIfPostDataContainsFileContent(CefPostData postData, EditorMediaUploadFile file, Lid lid);

        void DeleteTemporaryFileIfAny(EditorMediaUploadFile file, Lid lid);
    }
}
