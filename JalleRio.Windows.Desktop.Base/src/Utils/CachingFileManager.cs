/*
 * Keeps file contents in memory, keyed by path without regard to case, and fills the cache ahead
 * of time through CacheFile or CacheFilesInFolder. ReadAllBytes returns cached bytes and falls
 * back to the wrapped file manager on a miss. As a shared part, one cache serves all importers in
 * the container.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Utils;

namespace JalleRio.Windows.Desktop.Utils
{
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class CachingFileManager : ICachingFileManager
	{
		private readonly IFileManager fileManager;
		private readonly CaseInsensitiveDictionary<byte[]> cachedFiles;

		public CachingFileManager(IFileManager fileManager)
		{
			this.fileManager = fileManager;

			cachedFiles = new CaseInsensitiveDictionary<byte[]>();
		}

		public virtual byte[] CacheFile(string fullFilePath)
		{
			var bytes = fileManager.ReadAllBytes(fullFilePath);
			if (bytes == null)
			{
				// A failed read drops any earlier entry, so stale bytes are not served for that
				// path.
				cachedFiles.Remove(fullFilePath);
			}
			else
			{
				cachedFiles[fullFilePath] = bytes;
			}

			return bytes;
		}

		public void CacheFilesInFolder(string folderPath, bool allDirectories, params string[] extensions)
		{
			var searchOption = allDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

			// With no extensions given, every file is cached. Otherwise the match is a
			// case-insensitive suffix test, so ".jpg" matches "a.JPG".
			var files = EnumerateFiles(folderPath, searchOption).Where(file => extensions.IsNullOrEmpty() || extensions.Any(ext => file.EndsWith(ext, System.StringComparison.OrdinalIgnoreCase)));

			foreach (var file in files)
			{
				CacheFile(file);
			}
		}

		public virtual IEnumerable<string> EnumerateFiles(string folderPath, SearchOption searchOption)
		{
			return Directory.EnumerateFiles(folderPath, "*", searchOption);
		}

		public byte[] ReadAllBytes(string filePath)
		{
			if (cachedFiles.TryGetValue(filePath, out var bytes))
			{
				return bytes;
			}

			// Misses are read fresh each time and not stored. Cached bytes stay until CacheFile is
			// called again for that path.
			return fileManager.ReadAllBytes(filePath);
		}
	}
}
