/*
 * MEF-exported contract that asynchronously maps PortablesCreationArgs to a
 * PortableCreationResult. Note the plural args type, distinct from the PortableCreationArgs that
 * IPortableFileCreator uses.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    [InheritedExport]
    public interface IPortableFileManager
    {
        Task<PortableCreationResult> CreatePortableFileAsync(PortablesCreationArgs args);
    }
}
