/*
 * Declares a disposable handler for CEF requests. IsProcessingRequest tests whether a request is
 * one it processes, and ProcessRequestAsync produces the response. It also carries a descriptor
 * and checks URLs for online operation.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Desktop.Utils.CEF.Models;

using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface IResourceHandler : IDisposable
    {
        void SetLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor);
        bool IsProcessingRequest(CefRequest request);
        Task<CefRequestResponse> ProcessRequestAsync(CefRequest request);
        bool IsUrlValidForOnlineOperation(string url);
    }
}
