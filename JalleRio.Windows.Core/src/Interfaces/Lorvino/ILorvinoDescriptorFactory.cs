/*
 * Builds LorvinoDescriptor instances: empty or local ones for a Lid, a local copy under a new Lid
 * and title, one from a RemoteLorvino, and an import placeholder that takes no Lid.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface ILorvinoDescriptorFactory
    {
        LorvinoDescriptor CreateEmpty(Lid lid);
        LorvinoDescriptor CreateLocal(Lid lid);
        LorvinoDescriptor CreateLocalCopyOf(LorvinoDescriptor lorvinoDescriptor, Lid newLid, string newTitle);
        LorvinoDescriptor CreateFromRemoteLorvino(RemoteLorvino remoteLorvino, Lid lid);
        LorvinoDescriptor CreatePlaceholderForImport();
    }
}
