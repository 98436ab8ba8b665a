/*
 * Extends the presentation store with saving a descriptor after an upload, given the uploaded
 * version number and the XML hash, and reports success.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;

namespace NorbeTia.Interfaces.Lorvino
{
    public interface ICoreLorvinoStore : ILorvinoStore
    {
        Task<bool> SaveLorvinoDescriptorAfterUploadAsync(LorvinoDescriptor lorvinoDescriptor, uint uploadedLorvinoVersion,
            string lorvinoXmlHash);
    }
}
