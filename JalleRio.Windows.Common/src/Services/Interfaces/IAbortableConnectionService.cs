/*
 * MEF contract for a connection check that reports success as a bool within a timeout given in
 * milliseconds. Abort and ResetAbort control cancellation.
 */
namespace JalleRio.Windows.Common.Services.Interfaces
{
    using System.ComponentModel.Composition;
    using System.Threading.Tasks;

    [InheritedExport]
    public interface IAbortableConnectionService
    {
        Task<bool> Connect(string url, int connectionTimeoutMilliseconds);

        void Abort();

        void ResetAbort();
    }
}
