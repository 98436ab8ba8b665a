/*
 * Wraps an asynchronous fetch so that a result can still be served when the fetch cannot run or
 * fails. Each successful result is stored twice: in a per-instance dictionary and in an encrypted
 * file named by a hash of the cache key. When offline, or when the fetch throws, FetchOrGetCached
 * falls back to GetCachedOrEmpty. That method checks memory first, then reads, decrypts and
 * deserializes the file. CacheResult and GetCachedOrEmpty both run inside a RequestStateChange
 * scope.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Interfaces.Threading;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Services.Utils
{
    public class ApiCallCache<T> : IApiCallCache<T>
        where T : class
    {
        private const string ApiCallCacheFolderName = "ApiCallCache";
        private readonly IConnectionHealthChecker connectionHealtChecker;
        private readonly ISerializationHelper serializationHelper;
        private readonly IUserStoragePathProvider userStoragePathProvider;
        private readonly IHashProvider hashProvider;
        private readonly IFileManager fileManager;
        private readonly IDataProtector dataProtector;
        private readonly IThreadSafeAccess threadSafeAccess;
        /// <summary>
        /// Keyed by the raw cache key and filled only by CacheResult in this instance; it is
        /// consulted before the disk.
        /// </summary>
        private readonly Dictionary<string, LiveOrCached<T>> inMemoryCache;

        public ApiCallCache(
            IConnectionHealthChecker connectionHealtChecker,
            ISerializationHelper serializationHelper,
            IUserStoragePathProvider userStoragePathProvider,
            IHashProvider hashProvider,
            IFileManager fileManager,
            IDataProtector dataProtector,
            IThreadSafeAccess threadSafeAccess)
        {
            this.connectionHealtChecker = connectionHealtChecker;
            this.serializationHelper = serializationHelper;
            this.userStoragePathProvider = userStoragePathProvider;
            this.hashProvider = hashProvider;
            this.fileManager = fileManager;
            this.threadSafeAccess = threadSafeAccess;
            this.dataProtector = dataProtector;

            this.inMemoryCache = new Dictionary<string, LiveOrCached<T>>();
        }

        public virtual string CacheRootFolderPathForCurrentUser =>
            this.userStoragePathProvider.GetApiCallCachePath(ApiCallCacheFolderName);

        /// <summary>
        /// Because the file name is the hash of the key rather than the key itself, any key string
        /// maps to a name inside the cache folder.
        /// </summary>
        public virtual string GetCachedFilePath(string cacheKey) =>
            Path.Combine(CacheRootFolderPathForCurrentUser, this.hashProvider.CalculateHash(cacheKey));

        public async Task<LiveOrCached<T>> FetchOrGetCached(string cacheKey, Func<Task<T>> fetchOperation)
        {
            // While offline the fetch is skipped entirely, and whatever is cached, or an empty
            // result, is returned.
            if (!this.connectionHealtChecker.IsOnline)
            {
                return GetCachedOrEmpty(cacheKey);
            }

            try
            {
                var result = await fetchOperation();

                // The result is stored before it is returned, so later offline calls can see it.
                // Because CacheResult is inside the try, a failure while storing returns the
                // cached or empty value instead of the live one.
                CacheResult(cacheKey, result);

                return LiveOrCached<T>.CreateLive(result);
            }
            catch (Exception)
            {
                return GetCachedOrEmpty(cacheKey);
            }
        }

        /// <summary>
        /// Refreshes the cache without returning anything; offline state and fetch failures are
        /// silently ignored.
        /// </summary>
        public virtual async Task UpdateCache(string cacheKey, Func<Task<T>> fetchOperation)
        {
            if (!this.connectionHealtChecker.IsOnline)
            {
                return;
            }

            try
            {
                var result = await fetchOperation();

                CacheResult(cacheKey, result);
            }
            catch (Exception)
            {
            }
        }

        public virtual LiveOrCached<T> GetCachedOrEmpty(string cacheKey)
        {
            using (this.threadSafeAccess.RequestStateChange())
            {
                LiveOrCached<T> result;
                if (this.inMemoryCache.TryGetValue(cacheKey, out result))
                {
                    return result;
                }

                var cacheFilePath = GetCachedFilePath(cacheKey);

                // Each stage can fall through: blank file text, blank decrypted text or a null
                // deserialized object all yield an empty result rather than an exception.
                var cachedData = this.fileManager.ReadTextFile(cacheFilePath);

                if (string.IsNullOrWhiteSpace(cachedData))
                {
                    return LiveOrCached<T>.CreateEmpty();
                }

                var decrypted = this.dataProtector.DecryptString(cachedData);

                if (string.IsNullOrWhiteSpace(decrypted))
                {
                    return LiveOrCached<T>.CreateEmpty();
                }

                // A value read from disk is not added to the dictionary, so a later call for the
                // same key reads and decrypts the file again.
                result = this.serializationHelper.Deserialize<LiveOrCached<T>>(decrypted);

                return result ?? LiveOrCached<T>.CreateEmpty();
            }
        }

        public virtual void CacheResult(string cacheKey, T liveResult)
        {
            using (this.threadSafeAccess.RequestStateChange())
            {
                // The stored wrapper is marked as cached, so later reads report it as cached data,
                // while FetchOrGetCached separately returns a live wrapper to the current caller.
                var cachedResult = LiveOrCached<T>.CreateCachedFromLive(liveResult);

                // Memory is updated before serialization, so if serialization or encryption yields
                // blank text, in-memory reads still succeed and only the disk write is skipped.
                this.inMemoryCache[cacheKey] = cachedResult;

                var serialized = this.serializationHelper.Serialize(cachedResult);

                if (string.IsNullOrWhiteSpace(serialized))
                {
                    return;
                }

                var protectedData = this.dataProtector.EncryptString(serialized);

                if (string.IsNullOrWhiteSpace(protectedData))
                {
                    return;
                }

                var destinationPathInside = GetCachedFilePath(cacheKey);

                // The file holds the encrypted, serialized wrapper, which GetCachedOrEmpty
                // reverses by decrypting and deserializing it.
                this.fileManager.WriteTextFile(destinationPathInside, protectedData);
            }
        }
    }
}
