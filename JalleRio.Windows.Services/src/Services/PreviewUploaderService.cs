/*
 * Uploads preview bytes for an object id through a token request built from that id, sending the
 * bytes as the request content and honouring the caller's cancellation token.
 */
namespace JalleRio.Windows.Services.Services
{
#region Using Directives

using System.Threading;
using System.Threading.Tasks;

using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;
using JalleRio.Windows.Services.Fluent;
#endregion

/// <summary>
/// Class PreviewUploaderService.
/// </summary>
public class PreviewUploaderService : IPreviewUploaderService
{
    private IHttpClient httpClient;

    public PreviewUploaderService(IHttpClient httpClient)
    {
        this.httpClient = httpClient;
    }

    public async Task<bool> UploadAsync(Oid oid, byte[] base64Previews, CancellationToken cancellationToken)
    {
        // The fluent chain yields the request's boolean outcome, and false when an error occurs,
        // so callers only need to check the result.
        var result = await this.httpClient
            .SendTokenRequestAsync(new PreviewUploadTokenRequest(oid))
            .WithContent(base64Previews)
            .WithCancellationToken(cancellationToken)
            .InCaseOfErrorReturn(false);

        return result;
    }
}
}
