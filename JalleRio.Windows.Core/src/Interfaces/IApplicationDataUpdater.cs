/*
 * MEF-exported contract with two parameterless async update steps, one of them separated out as
 * needing authentication.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface IApplicationDataUpdater
    {
        Task UpdateDataAsync();

        Task UpdateDataThatRequiresAuthenticationAsync();
    }
}
