/*
 * Declares the contract for the local store of lorvino descriptors and their XML files, keyed by
 * Lid and, in one lookup, by Lid or Oid. Its members load, reset, save, add, copy and delete
 * descriptors, read and write lorvino XML, and create sync folders under a process id that can
 * later be moved to the lorvino's folder root.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    /// <summary>
    /// InheritedExport makes MEF export every implementing class under this contract, so
    /// implementations need no export attribute of their own.
    /// </summary>
    [InheritedExport]
    public interface ILorvinoStore
    {
        List<LorvinoDescriptor> LorvinoDescriptorsClone { get; }

        Task Initialize();

        void ResetLorvinoDescriptors();

        Task SaveLorvinoDescriptors();

        Task<bool> SaveLorvinoDescriptorAsync(LorvinoDescriptor lorvinoDescriptor);

        Task<bool> AddAndSaveLorvinoDescriptorAsync(LorvinoDescriptor lorvinoDescriptor);

        void DeleteLorvino(LorvinoDescriptor lorvinoDescriptor);

        Task<bool> SaveLorvinoXmlAsync(Lid lid, string lorvinoXml, string tempFolderName = null);

        Task<bool> UpdateLorvinoXmlWithOnlineReferencesAsync(Lid lid, IDictionary<string, UploadMediaEntity> mediaEntities);

        string CreateSyncFolder(Lid lid, string processId);

        /// <summary>
        /// Takes the same Lid and processId pair as CreateSyncFolder, which is how a caller refers
        /// to the folder it created.
        /// </summary>
        bool MoveSyncFolderToLorvinoFolderRoot(Lid lid, string processId);

        string GetLorvinoXmlFilePath(Lid lid);

        Task<string> GetLorvinoXmlContent(Lid lid);

        Task<LorvinoDescriptor> MakeACopyAsync(LorvinoDescriptor lorvinoDescriptor, string lorvinoTitle, string lorvinoXml);

        IEnumerable<LorvinoDescriptor> GetRemoteDeletedPrezis();

        Task<LorvinoDescriptor> CreateNewLocalLorvino();

        LorvinoDescriptor GetByLidOrOid(Lid lid, Oid oid);

        Lid GenerateNewUniqueLid();
    }
}
