/*
 * MEF-exported factory that builds a CefRequestResponse from request details and a resource path.
 * The ResourceType says whether the path is a relative file path or an embedded resource.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling.UrlMapping;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    [InheritedExport]
    public interface ICefRequestResponseFactory
    {
        CefRequestResponse CreateResponseFromResource(CefRequestResponseDetails details, ResourceType resourceType, string resourcePath);
    }
}
