/*
 * Builds the app's per-user storage paths from one root folder chosen at construction. That root
 * is the path remembered in the registry, or else the first usable special folder, which is then
 * written back to the registry. Under the root, a folder named by the storage identifier provider
 * holds Content, Cache and CacheCleanup, and most user paths add the signed-in account's user id
 * and a Lid below those. Registry problems during construction are only recorded in two flags and
 * logged later. Temporary file and folder objects are handed out under the cache path and delete
 * themselves on disposal.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Desktop.Utils
{
    public class UserStoragePathProvider : IUserStoragePathProvider
    {
        private const string PersonalLibraryCacheFolderName = "MyContentCache";

        private const string FolderStoreName = "folders";

        private const string PrezisMarkedForDeletionFilename = "prezideletelist";

        private readonly IPreferencesDataStorage preferencesDataStorage;
        private readonly IStorageIdentifierProvider storageIdentifierProvider;
        protected readonly IFileManager fileManager;
        private readonly IRegistryStorage registryStorage;
        private readonly Common.Logging.Interfaces.IStructuredLogging structuredLogging;

        /// <summary>
        /// Set in InitializeRootFolderPath and read only by LogUserStoragePathInitialization.
        /// </summary>
        private bool userStorageRootFolderRegistryReadFailed = false;
        private bool userStorageRootFoolderSavedToRegistryFailed = false;

        /// <summary>
        /// Passed to the folder deletion in ClearCache. Nothing in this class adds to it.
        /// </summary>
        protected readonly HashSet<string> currentlyUsedCacheFiles;

        public UserStoragePathProvider(IPreferencesDataStorage preferencesDataStorage, IStorageIdentifierProvider storageIdentifierProvider, IFileManager fileManager, IRegistryStorage registryStorage, Common.Logging.Interfaces.IStructuredLogging structuredLogging)
        {
            this.preferencesDataStorage = preferencesDataStorage;
            this.storageIdentifierProvider = storageIdentifierProvider;
            this.fileManager = fileManager;
            this.registryStorage = registryStorage;
            this.structuredLogging = structuredLogging;

            // A null root becomes an empty string, which makes the paths below relative. Example:
            // root D:\Docs with root folder name R gives D:\Docs\R, D:\Docs\R\Content,
            // D:\Docs\R\Cache and D:\Docs\R\CacheCleanup.
            var rootPath = InitializeRootFolderPath() ?? string.Empty;
            LorvinoStorageRoot = Path.Combine(rootPath, storageIdentifierProvider.RootFolderName);
            ContentFolder = Path.Combine(LorvinoStorageRoot, "Content");
            CacheFolder = Path.Combine(LorvinoStorageRoot, "Cache");
            CacheCleanupFolder = Path.Combine(LorvinoStorageRoot, "CacheCleanup");
            currentlyUsedCacheFiles = new HashSet<string>();
        }

        // Virtual is only needed by the fake object
        public virtual string LorvinoStorageRoot { get; }

        public string ContentFolder { get; }

        public string CacheFolder { get; }

        public string CacheCleanupFolder { get; }

        /// <summary>
        /// Gives Cache\{userId}\{lid}. It reads UserAccount.UserId without null checks, so it
        /// expects a signed-in account, as do the other user paths built on GetPrezisContentPath or
        /// GetApiCallCachePath.
        /// </summary>
        public string GetTemporaryFolderForLorvino(Lid lid)
        {
            return Path.Combine(CacheFolder, preferencesDataStorage.UserAccount.UserId.Value, lid.Value);
        }

        public string GetTemporaryDownloadFolder(Lid lid, string folderName)
        {
            var temporaryFolderForLorvino = GetTemporaryFolderForLorvino(lid);
            return Path.Combine(temporaryFolderForLorvino, folderName);
        }

        public string GetPrezisContentPath()
        {
            return Path.Combine(ContentFolder, preferencesDataStorage.UserAccount.UserId.Value);
        }

        public string GetFolderStorePath()
        {
            return Path.Combine(ContentFolder, preferencesDataStorage.UserAccount.UserId.Value, FolderStoreName);
        }

        /// <summary>
        /// Here the given name sits directly under the storage root and before the user id:
        /// Root\{name}\{userId}.
        /// </summary>
        public string GetApiCallCachePath(string apiCallCachePathName)
        {
            return Path.Combine(LorvinoStorageRoot, apiCallCachePathName, preferencesDataStorage.UserAccount.UserId.Value);
        }

        /// <summary>
        /// Returns null when nobody is signed in; otherwise it returns
        /// Content\{userId}\prezideletelist.
        /// </summary>
        public string GetLorvinoDeleteListFilePath()
        {
            if (preferencesDataStorage.UserAccount == null)
            {
                return null;
            }

            return Path.Combine(ContentFolder, preferencesDataStorage.UserAccount.UserId.Value, PrezisMarkedForDeletionFilename);
        }

        public virtual string GetLorvinoFilesRootPath(Lid lid)
        {
            var contentPath = GetPrezisContentPath();
            return Path.Combine(contentPath, lid.Value);
        }

        /// <summary>
        /// Builds the same path as GetLorvinoFilesRootPath but returns null when there is no
        /// account, so callers can skip work for signed-out users.
        /// </summary>
        public virtual string GetLorvinoFilesRootPathSafe(Lid lid)
        {
            if (preferencesDataStorage.UserAccount == null)
            {
                return null;
            }

            var contentPath = GetPrezisContentPath();
            return Path.Combine(contentPath, lid.Value);
        }

        public string GetCachePath()
        {
            // Without an account or user id the plain Cache folder is returned, so temporary items
            // then go directly under it.
            return Path.Combine(CacheFolder, preferencesDataStorage.UserAccount?.UserId?.Value ?? string.Empty);
        }

        public string GetPersonalLibraryCacheFolder()
        {
            return Path.Combine(GetPrezisContentPath(), PersonalLibraryCacheFolderName);
        }

        private string GetTempName()
        {
            // Produces a random name with a .tmp extension, for example abcd1234.xyz becomes
            // abcd1234.tmp. The same name form is used for both files and folders.
            return Path.ChangeExtension(Path.GetRandomFileName(), ".tmp");
        }

        /// <summary>
        /// Only builds the path object and creates nothing on disk. Any exception while building it
        /// gives null, whereas GetTemporaryDirectory lets exceptions through.
        /// </summary>
        public ITemporaryFile GetTemporaryFile()
        {
            try
            {
                var cachePath = GetCachePath();
                var tempPath = Path.Combine(cachePath, GetTempName());
                return new TemporaryFile(fileManager, tempPath);
            }
            catch
            {
                return null;
            }
        }

        public ITemporaryDirectory GetTemporaryDirectory()
        {
            var cachePath = GetCachePath();
            var tempPath = Path.Combine(cachePath, GetTempName());
            return new TemporaryDirectory(fileManager, tempPath);
        }

        public void LogUserStoragePathInitialization()
        {
            // We don't log it during the InitializeRootFolderPath() due to the circular reference during DI
            if (userStorageRootFolderRegistryReadFailed)
            {
                structuredLogging.Log(ActionLogFieldValues.ReadFromRegistryFailed, ObjectLogFieldValues.RootFolder, TriggerLogFieldValues.Machine);
            }

            if (userStorageRootFoolderSavedToRegistryFailed)
            {
                structuredLogging.Log(ActionLogFieldValues.SaveToRegistryFailed, ObjectLogFieldValues.RootFolder, TriggerLogFieldValues.Machine);
            }
        }

        public void ClearCache()
        {
            // Deletes the whole cache folder recursively, handing the currentlyUsedCacheFiles set
            // to the file manager.
            fileManager.DeleteFolder(CacheFolder, true, currentlyUsedCacheFiles);
        }

        /// <summary>
        /// Any exception thrown when the enumeration starts yields an empty list. Errors raised
        /// later, while the caller iterates, are outside this try.
        /// </summary>
        public IEnumerable<string> EnumerateFolders(string path, string searchPattern)
        {
            try
            {
                return Directory.EnumerateDirectories(path, searchPattern);
            }
            catch
            {
                // ignored
            }

            return new List<string>();
        }

        public IEnumerable<string> EnumerateFiles(string path, string searchPattern)
        {
            try
            {
                return Directory.EnumerateFiles(path, searchPattern);
            }
            catch
            {
                // ignored
            }

            return new List<string>();
        }

        public virtual string InitializeRootFolderPath()
        {
            // A blank or missing registry value also counts as a failed read, so the flag is set
            // on the first run too.
            if (registryStorage.TryReadPerGlobalStringValue(RegistryStringStorageKeys.UserStorageRootFolder) is string existingFolderPath && !string.IsNullOrWhiteSpace(existingFolderPath))
            {
                return existingFolderPath;
            }

            userStorageRootFolderRegistryReadFailed = true;

            // Never blank, because it falls back to C:\ when no folder is found.
            existingFolderPath = FindNewRootFolderPathWithFallback();

            // Backup the IC data folder to the registry - we use this when searching for the root folder next time
            // It's possible, that you don't have access for HKEY_CURRENT_USER, in this case we just don't store the value of the folder
            if (!registryStorage.TryWriteGlobalStringValue(RegistryStringStorageKeys.UserStorageRootFolder, existingFolderPath))
            {
                userStorageRootFoolderSavedToRegistryFailed = true;
            }

            return existingFolderPath;
        }

        public virtual string FindNewRootFolderPathWithFallback(string fallback = "C:\\")
        {
            var result = FindNewRootFolderPath();
            if (!string.IsNullOrWhiteSpace(result))
            {
                return result;
            }
            return fallback;
        }

        public virtual string FindNewRootFolderPath()
        {
            // Without an option, GetFolderPath returns an empty string for a folder that doesn't
            // exist, so each folder is asked for plainly first and then with Create, which makes
            // it. The order is Documents, local application data, roaming application data, then
            // the system drive root.
            var personalFolderValue = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            if (!string.IsNullOrWhiteSpace(personalFolderValue))
            {
                return personalFolderValue;
            }

            // try create CSIDL_PERSONAL
            personalFolderValue = Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.Create);
            if (!string.IsNullOrWhiteSpace(personalFolderValue))
            {
                return personalFolderValue;
            }

            personalFolderValue = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            if (!string.IsNullOrWhiteSpace(personalFolderValue))
            {
                return personalFolderValue;
            }

            // try create CSIDL_LOCAL_APPDATA
            personalFolderValue = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
            if (!string.IsNullOrWhiteSpace(personalFolderValue))
            {
                return personalFolderValue;
            }

            // Don't panic, if we cannot get local appliccation data
            // https://msdn.microsoft.com/en-us/library/windows/desktop/bb762187%28v=vs.85%29.aspx , https://msdn.microsoft.com/en-us/library/windows/desktop/bb762494%28v=vs.85%29.aspx
            personalFolderValue = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            if (!string.IsNullOrWhiteSpace(personalFolderValue))
            {
                return personalFolderValue;
            }

            // try create CSIDL_APPDATA
            personalFolderValue = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
            if (!string.IsNullOrWhiteSpace(personalFolderValue))
            {
                return personalFolderValue;
            }

            personalFolderValue = GetSystemRootFolder();
            if (!string.IsNullOrWhiteSpace(personalFolderValue))
            {
                return personalFolderValue;
            }

            return null;
        }

        private string GetSystemRootFolder()
        {
            try
            {
                var systemDirectory = Environment.SystemDirectory;
                // Example: a system directory of C:\Windows\system32 gives C:\.
                var root = Path.GetPathRoot(systemDirectory);
                return root;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Wraps a path only, and creating the folder is up to the caller. Dispose deletes the
        /// folder and its contents recursively.
        /// </summary>
        private class TemporaryDirectory : ITemporaryDirectory, IDisposable
        {
            private readonly IFileManager fileManager;

            public TemporaryDirectory(IFileManager fileManager, string path)
            {
                this.fileManager = fileManager;
                Path = path;
            }

            public string Path { get; }

            public void Dispose()
            {
                fileManager.DeleteFolder(Path, true);
            }
        }

        private class TemporaryFile : ITemporaryFile, IDisposable
        {
            private readonly IFileManager fileManager;

            public TemporaryFile(IFileManager fileManager, string path)
            {
                this.fileManager = fileManager;
                FilePath = path;
            }

            public string FilePath { get; }

            /// <summary>
            /// Deletes only when the file exists, so disposing an unused temporary file does
            /// nothing.
            /// </summary>
            public void Dispose()
            {
                if (fileManager.FileExists(FilePath))
                {
                    fileManager.DeleteFile(FilePath);
                }
            }
        }
    }
}
