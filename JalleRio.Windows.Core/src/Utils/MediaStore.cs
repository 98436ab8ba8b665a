/*
 * Keeps each lid's media files in a Media folder under that lid's storage root, and copies single
 * files from there into a shared cache folder. Paths are built from GetMediaLibraryPath plus a
 * media entity's file name, so the add, load, exists and delete paths all point at the same
 * folder. Files are added either by copying a source file or by writing bytes, and both return the
 * target path on success or null on failure. Several public methods reject an invalid lid or null
 * argument with ArgumentException, while CacheMediaEntity just returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;

namespace JalleRio.Windows.Core.Utils
{
	public class MediaStore : IMediaStore
	{
		public const string LorvinoMediaLibrary = "Media";

		private readonly IUserStoragePathProvider userStoragePathProvider;
		protected readonly ICachedResourceLocator cachedResourceLocator;
		protected readonly IFileManager fileManager;

		public MediaStore(IFileManager fileManager, ICachedResourceLocator cachedResourceLocator, IUserStoragePathProvider userStoragePathProvider)
		{
			this.fileManager = fileManager;
			this.cachedResourceLocator = cachedResourceLocator;
			this.userStoragePathProvider = userStoragePathProvider;
		}

		/// <summary>
		/// Virtual, and used by every method here that reads or writes the library;
		/// GetMediaEntityFilePath builds its path separately, so an override does not change it.
		/// </summary>
		public virtual string GetMediaLibraryPath(Lid lid)
		{
			return Path.Combine(
			    userStoragePathProvider.GetLorvinoFilesRootPath(lid),
                LorvinoMediaLibrary);
		}

		public IEnumerable<string> GetMediaFileNames(Lid lid)
		{
			if (!lid.IsValid())
			{
				throw new ArgumentException("Lid cannot be null!");
			}

			var mediaLibraryPath = GetMediaLibraryPath(lid);

			// Only the file name part of each path is kept, so the results can be passed back to
			// DeleteMediaFiles, which rejoins them with the library path; the Select runs as the
			// caller enumerates.
			IEnumerable<string> mediaFileNames = fileManager
				.GetFiles(mediaLibraryPath, "*")
				.Select(mediaFilePath => Path.GetFileName(mediaFilePath));

			return mediaFileNames;
		}

		public string GetMediaEntityFilePath(Lid lid, MediaEntity mediaEntity, string tempFolderName)
		{
			if (!lid.IsValid() || mediaEntity == null)
			{
				throw new ArgumentException();
			}

			// A null or empty temp folder name picks the lid's root, and any other name picks that
			// temporary download folder; Media plus the file name are appended to either.
			var lorvinoFilesPath = string.IsNullOrEmpty(tempFolderName)
				? userStoragePathProvider.GetLorvinoFilesRootPath(lid)
				: userStoragePathProvider.GetTemporaryDownloadFolder(lid, tempFolderName);
			return Path.Combine(lorvinoFilesPath, LorvinoMediaLibrary, mediaEntity.FileName);
		}

		public void DeleteMediaFiles(Lid lid, IEnumerable<string> mediaFiles)
		{
			if (!lid.IsValid() || mediaFiles == null)
			{
				throw new ArgumentException();
			}

			var mediaLibraryPath = GetMediaLibraryPath(lid);

			foreach (var mediaFile in mediaFiles)
			{
				var originalFilePath = Path.Combine(mediaLibraryPath, mediaFile);
				fileManager.DeleteFile(originalFilePath);
			}
		}

		public string AddLocalMediaFile(Lid lid, string sourceMediaFilePath, MediaEntity localMediaEntity)
		{
			if (!lid.IsValid() || string.IsNullOrEmpty(sourceMediaFilePath) || localMediaEntity == null)
			{
				throw new ArgumentException();
			}

			var newMediaName = localMediaEntity.FileName;
			return this.AddLocalMediaFile(lid, sourceMediaFilePath, newMediaName);
		}

		public async Task<string> AddLocalMediaBytes(Lid lid, byte[] imageContent, MediaEntity localMediaEntity)
		{
			if (!lid.IsValid() || imageContent == null || localMediaEntity == null)
			{
				throw new ArgumentException();
			}

			var newMediaFilePath = this.GetNewMediaTargetFilePath(lid, localMediaEntity.FileName);

			var mediaFileWritten = await this.fileManager.WriteFileAsync(newMediaFilePath, imageContent);
			
			return mediaFileWritten
				? newMediaFilePath
				: null;
		}

		/// <summary>
		/// Returns null rather than throwing when the file is not present in the library.
		/// </summary>
		public byte[] LoadIfDownloadedMedia(Lid lid, MediaEntity mediaEntity)
		{
			var mediaLibraryPath = GetMediaLibraryPath(lid);
			var mediaFilePath = Path.Combine(mediaLibraryPath, mediaEntity.FileName);
			if (!this.fileManager.FileExists(mediaFilePath))
			{
				return null;
			}

			return this.fileManager.ReadAllBytes(mediaFilePath);
		}

		public bool IsMediaExists(Lid lid, MediaEntity mediaEntity)
		{
			var mediaLibraryPath = GetMediaLibraryPath(lid);
			var mediaFilePath = Path.Combine(mediaLibraryPath, mediaEntity.FileName);
			return this.fileManager.FileExists(mediaFilePath);
		}

		/// <summary>
		/// The cache folder is not split by lid, so a file name already cached for one lid is not
		/// copied again for another.
		/// </summary>
		public void CacheMediaEntity(MediaEntity mediaEntity, Lid lid)
		{
			if (!lid.IsValid() || string.IsNullOrEmpty(mediaEntity?.FileName))
			{
				return;
			}

			var cachePath = this.userStoragePathProvider.GetCachePath();
			var targetFilePath = Path.Combine(cachePath, mediaEntity.FileName);
			if (this.fileManager.FileExists(targetFilePath))
			{
				return;
			}

			var mediaCurrentFilePath = Path.Combine(this.GetMediaLibraryPath(lid), mediaEntity.FileName);
			this.fileManager.CopyFile(mediaCurrentFilePath, targetFilePath, false);
		}

		/// <summary>
		/// Gives the same path that CacheMediaEntity copies to, whether or not the file has been
		/// cached.
		/// </summary>
		public string GetCachedFilePath(MediaEntity mediaEntity)
		{
			return Path.Combine(this.userStoragePathProvider.GetCachePath(), mediaEntity.FileName);
		}

		private string AddLocalMediaFile(Lid lid, string sourceMediaFilePath, string fileName)
		{
			var newMediaFilePath = GetNewMediaTargetFilePath(lid, fileName);
			// An existing non-empty target counts as already added and is returned without
			// copying; an empty file there goes on to the copy.
			if (this.fileManager.FileExistsAndNotEmpty(newMediaFilePath))
			{
				return newMediaFilePath;
			}

			var mediaFileCopied = this.fileManager.CopyFile(sourceMediaFilePath, newMediaFilePath, false);
			return mediaFileCopied
				? newMediaFilePath
				: null;
		}

		private string GetNewMediaTargetFilePath(Lid lid, string newMediaName)
		{
			var mediaLibraryPath = this.GetMediaLibraryPath(lid);
			var newMediaFilePath = Path.Combine(mediaLibraryPath, newMediaName);
			return newMediaFilePath;
		}
	}
}
