/*
 * MEF contract with one cancellable call that obtains a Google access token as a string.
 */
namespace JalleRio.Windows.Common.Services.Interfaces.Pitch
{
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    [InheritedExport]
    public interface IGoogleSsoService
    {
        Task<string> GetAccessTokenAsync(CancellationToken cancellationToken);
    }
}
