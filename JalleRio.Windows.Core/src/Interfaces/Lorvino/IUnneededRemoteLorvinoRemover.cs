/*
 * Declares a disposable contract that records remote lorvinos as unneeded by Oid, checks
 * descriptors against that record, saves the list, and deletes them remotely.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface IUnneededRemoteLorvinoRemover : IDisposable
    {
        void SaveList();

        bool IsLorvinoUnneeded(LorvinoDescriptor lorvinoDescriptor);

        void AddUnneededRemoteLorvino(Oid oid);

        Task DeleteUnneededRemotePrezisAsync();
    }
}
