/*
 * MEF contract for Google sign-in: fetch the Google client id, and exchange a Google access token
 * for a GoogleAuthResponse. Both calls can be cancelled.
 */
namespace JalleRio.Windows.Common.Services.Interfaces.Pitch
{
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    using Common.Models;

    [InheritedExport]
    public interface ISocialAuthService
    {
        Task<string> GetGoogleClientIdAsync(CancellationToken cancellationToken);

        Task<GoogleAuthResponse> AuthorizeWithGoogleAccessTokenAsync(string accessToken, CancellationToken cancellationToken);
    }
}
