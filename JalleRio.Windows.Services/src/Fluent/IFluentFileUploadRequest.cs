/*
 * Describes an upload that is awaited directly, yielding a ServiceRequestResult wrapping a
 * FileUploadResult.
 */
using System.Runtime.CompilerServices;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.Services.Fluent
{
    public interface IFluentFileUploadRequest
    {
        TaskAwaiter<ServiceRequestResult<FileUploadResult>> GetAwaiter();
    }
}
