/*
 * Gives the profile, storage and workspace roots used by migration. Per folder it answers three
 * queries: sync state, folders still unmigrated or corrupted, and the last directory.
 */
using System.Collections.Generic;

namespace NorbeTia.Interfaces.Migration
{
    public interface IMigrationPathProvider
    {
        string ProfileFolder { get; }
        string LorvinoStorageRoot { get; }
        string LorvinoWorkspaceRoot { get; }

        bool GetIfSynced(string directory);
        IEnumerable<string> GetNonMigratedOrCorruptedFolders(string userFolder);
        string GetLastDirectory(string folder);
    }
}
