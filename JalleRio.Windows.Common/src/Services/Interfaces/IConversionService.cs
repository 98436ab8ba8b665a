/*
 * MEF contract for a server-side media conversion carried out in steps. The caller obtains a
 * MediaConversionToken, starts the conversion with byte parameters, checks its progress, and
 * finishes it with form data. Every step except the first returns a ServiceRequestResult wrapper.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    using Models.ServiceRequestResults;
    using Models.Tokens;

    [InheritedExport]
    public interface IConversionService
    {
        Task<MediaConversionToken> GetStartConversionTokenAsync();

        Task<ServiceRequestResult<MediaConversionInitResult>> StartConversionAsync(byte[] parameters);

        Task<ServiceRequestResult<MediaConversionInitResult>> StartConversionAsync(MediaConversionToken token, byte[] parameters);

        /// <summary>
        /// Only the progress check accepts a CancellationToken, so repeated checks can be stopped.
        /// </summary>
        Task<ServiceRequestResult<MediaConversionProgressResult>> CheckConversionAsync(MediaConversionToken token, CancellationToken cancellationToken);

        Task<ServiceRequestResult<MediaConversionResult>> FinishConversionAsync(MediaConversionToken conversionFinishToken, IDictionary<string, string> formData);
    }

}
