/*
 * Disposable, MEF-exported creator. CreatePortableFileAsync takes no input, so args reach an
 * instance through Initialize or IObjectFactory.CreatePortableFileCreator.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    [InheritedExport]
    public interface IPortableFileCreator : IDisposable
    {
        void Initialize(PortableCreationArgs args);
        Task CreatePortableFileAsync();
    }
}
