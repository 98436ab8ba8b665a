/*
 * MEF-exported contract that extracts a byte array from CEF post data.
 */
using System.ComponentModel.Composition;

using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    [InheritedExport]
    public interface IContentFromMultipartUpload
    {
        byte[] Get(CefPostData postData);
    }
}
