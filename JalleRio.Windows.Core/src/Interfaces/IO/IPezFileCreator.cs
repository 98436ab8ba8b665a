/*
 * Contract for creating a file at the given path from a descriptor; the returned result carries
 * either success or a typed error.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    public interface IPezFileCreator
    {
        Task<PezFileCreationResult> CreatePezFile(
            LorvinoDescriptor lorvinoDescriptor,
            string pezFilePath,
            bool ignoreMissingContents);
    }
}
