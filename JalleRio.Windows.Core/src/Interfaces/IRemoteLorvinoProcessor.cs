/*
 * MEF-exported contract. One async call turns a RemoteLorvino plus a lid string into a
 * LorvinoDescriptor. The other takes a RemoteLorvino and an existing descriptor and returns
 * nothing.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface IRemoteLorvinoProcessor
    {
        Task<LorvinoDescriptor> AddRemoteLorvinoToStore(RemoteLorvino remoteLorvino, string lid);
        void UpdateLorvinoDescriptor(RemoteLorvino remoteLorvino, LorvinoDescriptor lorvinoDescriptor);
    }
}
