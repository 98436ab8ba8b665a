/*
 * Decides which way a Lorvino should sync when coediting is on. It compares the online XML version
 * with the version last recorded on the descriptor, and compares the local hash with the last
 * uploaded hash. When coediting is off it returns NoConflict without any service call. The check
 * also advances the descriptor's recorded online version.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Core.Models.Lorvino;
using NorbeTia.Interfaces;
using NorbeTia.Models;

namespace NorbeTia.Utils.Lorvino
{
    public class CoreCoeditConflictChecker : ICoreCoeditConflictChecker
    {
        private readonly ILorvinoXmlService lorvinoXmlService;

        public CoreCoeditConflictChecker(ILorvinoXmlService lorvinoXmlService)
        {
            this.lorvinoXmlService = lorvinoXmlService;
        }

        public async Task<CoreCoeditConflictState> CheckForOnlineChanges(LorvinoDescriptor lorvinoDescriptor)
        {
            if (lorvinoDescriptor.LorvinoState.IsCoeditEnabled)
            {
                var onlineVersionResult = await lorvinoXmlService.GetOnlineLorvinoXmlVersionAsync(lorvinoDescriptor.Oid);
                // A result that fails IsValidResult counts as no online change, so a failed fetch
                // can only yield UploadOfflineVersion or NoConflict.
                bool versionDifferences = onlineVersionResult.IsValidResult() && onlineVersionResult.Content.Version > lorvinoDescriptor.OnlineVersion;
                // A save requested by a collab command counts as a local change even when both
                // hashes match.
                bool hashDifferences = lorvinoDescriptor.LorvinoState.SaveNeededByCollabCommand || lorvinoDescriptor.Hash != lorvinoDescriptor.UploadedHash;

                if (versionDifferences)
                {
                    // Recording the newer version here means a second check against unchanged
                    // online state reports no version difference.
                    lorvinoDescriptor.OnlineVersion = onlineVersionResult.Content.Version;
                }

                // Changes on both sides give Conflict, local changes alone give
                // UploadOfflineVersion, online changes alone give DownloadOnlineVersion, and no
                // changes give NoConflict.
                return hashDifferences && versionDifferences
                    ? CoreCoeditConflictState.Conflict
                    : hashDifferences
                        ? CoreCoeditConflictState.UploadOfflineVersion
                        : versionDifferences
                            ? CoreCoeditConflictState.DownloadOnlineVersion
                            : CoreCoeditConflictState.NoConflict;
            }

            return CoreCoeditConflictState.NoConflict;
        }
    }
}
