/*
 * MEF-exported contract that computes the storage locations the application uses: storage root,
 * per-Lid temporary and files folders, cache and library folders, the delete list file and API
 * call cache paths. It also clears the cache, hands out disposable temporary files and
 * directories, and logs its own initialization.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Interfaces
{
	[InheritedExport]
	public interface IUserStoragePathProvider
	{
		string LorvinoStorageRoot { get; }

		/// <summary>
		/// Several paths are keyed by a Lid, so each Lid gets its own folders.
		/// </summary>
		string GetTemporaryFolderForLorvino(Lid lid);
		
        string GetTemporaryDownloadFolder(Lid lid, string folderName);

        string GetPrezisContentPath();

		string GetLorvinoFilesRootPath(Lid lid);

        /// <summary>
        /// Variant of GetLorvinoFilesRootPath meant to be called when failure must not throw.
        /// </summary>
        string GetLorvinoFilesRootPathSafe(Lid lid);
        
		string GetCachePath();

        string GetPersonalLibraryCacheFolder();

        string GetFolderStorePath();

		string GetLorvinoDeleteListFilePath();

        void ClearCache();

	    /// <summary>
	    /// Returns an ITemporaryFile, which is IDisposable, so the caller holds a disposable
	    /// handle.
	    /// </summary>
	    ITemporaryFile GetTemporaryFile();
        
        ITemporaryDirectory GetTemporaryDirectory();

	    void LogUserStoragePathInitialization();

	    /// <summary>
	    /// The apiCallCachePathName argument selects which API call cache path is returned.
	    /// </summary>
	    string GetApiCallCachePath(string apiCallCachePathName);
    }
}
