/*
 * MEF contract with one cancellable call that downloads a TemplateBundle.
 */
namespace JalleRio.Windows.Common.Services.Interfaces.Pitch
{
    using System.ComponentModel.Composition;
    using System.Threading;
    using System.Threading.Tasks;

    using Models;

    [InheritedExport]
    public interface ITemplateService
    {
        Task<TemplateBundle> DownloadTemplateBundleAsync(CancellationToken cancellationToken);
    }
}
