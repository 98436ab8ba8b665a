/*
 * MEF-exported contract that builds the HttpContent body for a media upload from the file and the
 * MediaUploadInitResult returned when the upload was initialized.
 */
using System.ComponentModel.Composition;
using System.Net.Http;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.Common.Interfaces.Media
{
    [InheritedExport]
    public interface IMediaUploadUtility
    {
        HttpContent CreateMediaUploadData(MediaUploadFile file, MediaUploadInitResult token);
    }
}
