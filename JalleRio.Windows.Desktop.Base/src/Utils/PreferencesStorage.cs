/*
 * Keeps user settings as a shared, in-memory string dictionary that is loaded once from a JSON
 * file named user.settings when the instance is built. Secure values pass through the data
 * protector, so they are encrypted before storage and decrypted on read. Each public read and
 * write runs inside a state-change scope from the thread-safe access object. SaveUnsafe writes the
 * whole dictionary to disk without taking that scope, so a caller must already hold it. With save
 * set to false, a change stays in memory until Save or a later saving call.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
using System.IO;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Threading;
using JalleRio.Windows.Core.Interfaces.Platform;

namespace JalleRio.Windows.Desktop.Utils
{
    /// <inheritdoc />
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class PreferencesStorage : IPreferencesStorage
    {
        /// <summary>
        /// Retry count used for both the read at load time and every write.
        /// </summary>
        private const int FileOperationRetryCount = 3;
        private readonly IFileManager fileManager;
        private readonly ISerializationHelper serializationHelper;
        private readonly IDataProtector dataProtector;
        private readonly IThreadSafeAccess threadSafeAccess;
        private readonly string path;
        private const string FileName = "user.settings";
        /// <summary>
        /// Holds encrypted values; a null or empty value is stored as an empty string and is not
        /// encrypted.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> storedItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="PreferencesStorage"/> class.
        /// </summary>
        /// <param name="fileManager"> used to read and write the settings file </param>
        /// <param name="serializationHelper"> used to serialize </param>
        /// <param name="dataProtector"> used to protect data </param>
        /// <param name="threadSafeAccess"> thread handler </param>
        public PreferencesStorage(
            IFileManager fileManager, 
            ISerializationHelper serializationHelper, 
            IDataProtector dataProtector,
            IThreadSafeAccess threadSafeAccess)
        {
            this.fileManager = fileManager;
            this.serializationHelper = serializationHelper;
            this.dataProtector = dataProtector;
            this.threadSafeAccess = threadSafeAccess;
            // The path must be set before LoadStoredItems runs, because loading combines it with
            // the file name.
            this.path = fileManager.GetLorvinoUserSettingsPath();
            this.storedItems = LoadStoredItems();
        }

        /// <inheritdoc />
        public void DeleteValues()
        {
            using (this.threadSafeAccess.RequestStateChange())
            {
                // Persists the now-empty dictionary, replacing the file's contents.
                this.storedItems.Clear();
                this.SaveUnsafe();
            }
        }

        /// <inheritdoc />
        public string GetSecureValue(string key)
        {
            using (this.threadSafeAccess.RequestStateChange())
            {
                // A decryption failure is swallowed and yields null, the same result as a missing
                // key.
                try
                {
                    this.storedItems.TryGetValue(key, out string encodedString);
                    // A missing key leaves encodedString null, which is returned as is, while a
                    // stored empty string comes back as "".
                    return String.IsNullOrEmpty(encodedString) ? encodedString : this.dataProtector.DecryptString(encodedString);
                }
                catch    
                {
                    // ignored
                }

                return null;
            }
        }

        /// <inheritdoc />
        public void StoreSecure(string key, string value, bool save)
        {
            using (this.threadSafeAccess.RequestStateChange())
            {
                // Encryption or write failures are swallowed. If the write fails after the update,
                // memory holds the new value but the file does not.
                try
                {
                    string encodedValue = String.IsNullOrEmpty(value) ? "" : this.dataProtector.EncryptString(value);

                    // Overwrites any existing value for the key.
                    this.storedItems.AddOrUpdate(key, encodedValue, (_, __) => { return encodedValue; });

                    if (save)
                    {
                        this.SaveUnsafe();
                    }
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <inheritdoc />
        public bool Remove(string key, bool save)
        {
            using (this.threadSafeAccess.RequestStateChange())
            {
                string _;
                // The result is false when the key was absent, but the file is still rewritten if
                // save is true.
                var result = this.storedItems.TryRemove(key, out _);

                if (save)
                {
                    this.SaveUnsafe();
                }

                return result;
            }
        }

        /// <summary>
        /// Load the stored the usersettings here with locking mechanism.
        /// </summary>
        /// <returns> A Dictionary of string string </returns>
        public ConcurrentDictionary<string, string> LoadStoredItems()
        {
            var fullFileName = Path.Combine(this.path, FileName);
            // The read is not done inside the state-change scope, and the method returns a new
            // dictionary without replacing storedItems.
            string json = this.fileManager.ReadTextFileWithExponentialRetry(
                fullFileName, FileOperationRetryCount);
            // An empty or whitespace file gives an empty dictionary, and so does a null result
            // from deserialization.
            var items = string.IsNullOrWhiteSpace(json)
                ? new ConcurrentDictionary<string, string>()
                : this.serializationHelper.Deserialize<ConcurrentDictionary<string, string>>(json, new JsonConverter[0]);
            return items ?? (items = new ConcurrentDictionary<string, string>());
        }

        /// <inheritdoc />
        public void Save()
        {
            using (this.threadSafeAccess.RequestStateChange())
            {
                this.SaveUnsafe();
            }
        }

        /// <summary>
        /// Saves the content of the stored usersettings here, without locking mechanism.
        /// </summary>
        public void SaveUnsafe()
        {
            // Serializes the whole dictionary on every save, not just the changed keys.
            string json = this.serializationHelper.Serialize(this.storedItems, new JsonConverter[0]);
            // Directory and file name are passed separately here, unlike the combined path used
            // when loading.
            this.fileManager.WriteTextFileWithExponentialRetry(this.path, FileName, json, FileOperationRetryCount);
        }
    }
}
