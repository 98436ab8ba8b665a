/*
 * MEF-exported FLV contract. Local conversion yields a string and the upload variant yields a
 * MediaUploadResult. Both take a CancellationToken and an IObserver<double> progress observer.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    [InheritedExport]
    public interface IFlvConverter
    {
        Task<string> ConvertToMp4Async(string flvLocalPath, CancellationToken cancellationToken, IObserver<double> progressObserver);
        Task<MediaUploadResult> UploadFlvWithConversionAsync(MediaUploadFile uploadFile, CancellationToken cancellationToken, IObserver<double> progressObserver);
    }
}
