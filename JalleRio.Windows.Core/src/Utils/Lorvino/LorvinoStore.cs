/*
 * Keeps an in-memory list of descriptors for items stored in per-Lid folders under the user's
 * content path, loads them from those folders in Initialize, and writes changed descriptors back
 * to disk. Each added descriptor is subscribed to PropertyChanged, and changes flagged for
 * persistence put it into a dirty map keyed by Lid, which SaveLorvinoDescriptors drains. Making a
 * copy stages the files in a temporary directory: copy without the descriptor, keep the thumbnail,
 * rename or rewrite the XML, save the new descriptor, then move everything into the new root
 * folder. The constructor leaves the list empty, so Initialize must be awaited before lookups
 * return anything. Subclasses supply new-item creation, XML media rewriting and a hook run on each
 * loaded descriptor.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Common;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using System.IO;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.Utils.Sync;
using JalleRio.Windows.Core.Utils.Logging;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
#pragma warning disable 169

	/// <summary>
	/// Abstract base store; derived classes implement CreateNewLocalLorvino,
	/// UpdateLorvinoXmlWithUploadedMediaEntities and BeforeLoadingLorvinoDescriptor.
	/// </summary>
	public abstract class LorvinoStore : ILorvinoStore
	{

		#region private fields

		private readonly IProductCapabilities productCapabilities;
		private readonly IFileManager fileManager;
		private readonly ISerializationHelper serializationHelper;
		private readonly IMediaManager mediaManager;
		private readonly IUserStoragePathProvider userStoragePathProvider;
		private readonly IThumbnailImageCache thumbnailImageCache;
		private readonly IStructuredLogging structuredLogging;
		private readonly IKeyGenerator keyGenerator;
		private readonly IRobustFileManager robustFileManager;
		private readonly ILorvinoDescriptorFactory lorvinoDescriptorFactory;

		/// <summary>
		/// Every descriptor in this list has HandleLorvinoDescriptorPropertyChanged attached;
		/// ResetLorvinoDescriptors and DeleteLorvino detach it before entries are dropped.
		/// </summary>
		private List<LorvinoDescriptor> lorvinoDescriptors;
		/// <summary>
		/// Descriptors waiting to be written to disk, one entry per Lid; entries are removed when a
		/// save starts and put back when it fails.
		/// </summary>
		private ConcurrentDictionary<Lid, LorvinoDescriptor> dirtyLorvinoDescriptorsByLid;

		#endregion

		#region protected constants

		/// <summary>
		/// Name of the descriptor file inside each item's root folder; protected so derived stores
		/// can build the same path.
		/// </summary>
		protected const string LorvinoDescriptorFileName = "prezidescriptor";

		#endregion

		#region private constants

		private const string LorvinoMediaLibrary = "Media";
		private const string LorvinoMediaMappingFileName = "mappings";
		#endregion

		#region public constructors

		public LorvinoStore(
			IProductCapabilities productCapabilities,
			IFileManager fileManager,
			ISerializationHelper serializationHelper,
			IMediaManager mediaManager,
			IUserStoragePathProvider userStoragePathProvider,
			IThumbnailImageCache thumbnailImageCache,
			IStructuredLogging structuredLogging,
			IKeyGenerator keyGenerator,
			IRobustFileManager robustFileManager,
			ILorvinoDescriptorFactory lorvinoDescriptorFactory)
		{
			this.productCapabilities = productCapabilities;
			this.fileManager = fileManager;
			this.serializationHelper = serializationHelper;
			this.mediaManager = mediaManager;
			this.userStoragePathProvider = userStoragePathProvider;
			this.thumbnailImageCache = thumbnailImageCache;
			this.structuredLogging = structuredLogging;
			this.keyGenerator = keyGenerator;
			this.robustFileManager = robustFileManager;
			this.lorvinoDescriptorFactory = lorvinoDescriptorFactory;
			// Ensures both collections are non-null before Initialize runs; the list stays empty
			// until LoadLorvinoDescriptors fills it.
			this.ResetLorvinoDescriptors();
		}

		#endregion

		#region its

		public List<LorvinoDescriptor> LorvinoDescriptorsClone
		{
			// Returns a new list holding the same descriptor instances, so callers can enumerate
			// it while the store adds or removes entries, but edits to a descriptor still reach
			// the store.
			get { return this.lorvinoDescriptors.ToList(); }
		}

		#endregion

		#region public methods

		[YouMustAwait]
		public async Task Initialize()
		{
			// Resetting first detaches handlers from the previous descriptors and clears the dirty
			// map, so a second Initialize does not leave duplicate entries or stale subscriptions.
			this.ResetLorvinoDescriptors();
			await this.LoadLorvinoDescriptors();
		}

		public abstract Task<LorvinoDescriptor> CreateNewLocalLorvino();

		public bool IsFolderWithOnlyOneImageCache(string folderPath)
		{
			var filesInFolder = this.fileManager.GetFiles(folderPath, "*");
			// True only for exactly one file with a ".cache" extension, compared
			// case-insensitively: {"t.CACHE"} gives true, {"t.cache", "a.xml"} gives false, and an
			// empty folder gives false.
			return filesInFolder.Length == 1 && string.Equals(Path.GetExtension(filesInFolder[0]), ".cache", StringComparison.OrdinalIgnoreCase);
		}

		public void ResetLorvinoDescriptors()
		{
			var currentLorvinoDescriptors = this.lorvinoDescriptors;
			// The field is still null on the call from the constructor, so an empty sequence
			// stands in and nothing is unsubscribed.
			foreach (var lorvinoDescriptor in currentLorvinoDescriptors ?? Enumerable.Empty<LorvinoDescriptor>())
			{
				lorvinoDescriptor.PropertyChanged -= this.HandleLorvinoDescriptorPropertyChanged;
			}

			this.lorvinoDescriptors = new List<LorvinoDescriptor>();
			this.dirtyLorvinoDescriptorsByLid = new ConcurrentDictionary<Lid, LorvinoDescriptor>();
		}

		[YouMustAwait]
		public async Task SaveLorvinoDescriptors()
		{
			// A snapshot is taken because SaveLorvinoDescriptorAsync removes each entry from the
			// map and re-adds it on failure; failed descriptors therefore stay dirty for the next
			// pass.
			var lorvinoDescriptorsToSave = this.dirtyLorvinoDescriptorsByLid.Values.ToList();

			foreach (var lorvinoDescriptor in lorvinoDescriptorsToSave)
			{
				await this.SaveLorvinoDescriptorAsync(lorvinoDescriptor);
			}
		}

		/// <summary>
		/// Adds a new lorvino descriptor and also saves it to file system
		/// </summary>
		[YouMustAwait]
		public virtual async Task<bool> AddAndSaveLorvinoDescriptorAsync(LorvinoDescriptor lorvinoDescriptor)
		{
			//add to the in memory collection in order to be able to save it
			this.AddLorvinoDescriptor(lorvinoDescriptor);
			// On false the descriptor stays in the in-memory list and has been marked dirty again
			// by SaveLorvinoDescriptorAsync.
			var couldSaveLorvinoDescriptor = await this.SaveLorvinoDescriptorAsync(lorvinoDescriptor);
			return couldSaveLorvinoDescriptor;
		}

		public virtual void AddLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor)
		{
			if (lorvinoDescriptor == null || !lorvinoDescriptor.Lid.IsValid())
			{
				// Thrown for a null descriptor as well as for one whose Lid is not valid.
				throw new ArgumentException("LorvinoDescriptor must have a unique local id!");
			}
			this.lorvinoDescriptors.Add(lorvinoDescriptor);
			// This subscription is what links later property edits to the dirty map and thus to
			// the next SaveLorvinoDescriptors call.
			lorvinoDescriptor.PropertyChanged += this.HandleLorvinoDescriptorPropertyChanged;
		}

		void HandleLorvinoDescriptorPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			var lorvinoDescriptor = sender as LorvinoDescriptor;
			if (lorvinoDescriptor == null)
			{
				return;
			}

			var lorvinoDescriptorChangedEventArgs = e as LorvinoDescriptorPropertyChangedEventArgs;
			if (lorvinoDescriptorChangedEventArgs == null)
			{
				return;
			}

			// Only events raised with LorvinoDescriptorPropertyChangedEventArgs and
			// ShouldPropertyPersistedToFile set mark the descriptor dirty; plain
			// PropertyChangedEventArgs are ignored.
			if (lorvinoDescriptorChangedEventArgs.ShouldPropertyPersistedToFile)
			{
				this.MakeLorvinoDescriptorDirty(lorvinoDescriptor);
			}
		}

		public virtual void DeleteLorvino(LorvinoDescriptor lorvinoDescriptor)
		{
			// For a descriptor that is not in the list Remove returns false, and nothing is
			// unsubscribed or deleted on disk.
			if (this.lorvinoDescriptors.Remove(lorvinoDescriptor))
			{
				lorvinoDescriptor.PropertyChanged -= this.HandleLorvinoDescriptorPropertyChanged;
				// Dropping the dirty entry keeps a later SaveLorvinoDescriptors pass from writing
				// a descriptor for an item whose folder is deleted next.
				dirtyLorvinoDescriptorsByLid.Remove(lorvinoDescriptor.Lid);

				var lorvinoRootPath = this.userStoragePathProvider.GetLorvinoFilesRootPath(lorvinoDescriptor.Lid);
				fileManager.DeleteFolder(lorvinoRootPath, /*recursive*/true);
			}
		}

		public virtual string GetLorvinoXmlFilePath(Lid lid)
		{
			// Result is the item's root folder joined with "<lid>.xml", e.g. "abc" gives
			// "<root>/abc.xml".
			return Path.Combine(this.userStoragePathProvider.GetLorvinoFilesRootPath(lid), GetLorvinoXmlFileName(lid));
		}

		[YouMustAwait]
		public virtual async Task<string> GetLorvinoXmlContent(Lid lid)
		{
			return await this.robustFileManager.ReadTextExclusivelyAsync(this.GetLorvinoXmlFilePath(lid));
		}

		/// <summary>
		/// Returns true if the Lorvino xml file is not empty and the file is not being modified 
		/// (this refers to the scenario when the file is being downloaded from the cloud, and thus the folder exists, but the content is not completely downloaded)
		/// </summary>
		[YouMustAwait]
		private async Task<bool> IsLorvinoDownloaded(Lid lid)
		{
			var xmlFilePath = this.GetLorvinoXmlFilePath(lid);
			return await robustFileManager.CheckFileExistsAndNotEmptyExclusivelyAsync(xmlFilePath);
		}

		private bool IsLorvinoCorrupted(LorvinoDescriptor descriptor)
		{
			// All three conditions must hold: no valid Oid, a blank SchemaVersion, and a folder
			// that holds nothing but the descriptor file; a valid Oid alone keeps a descriptor
			// from being treated as corrupted.
			return !descriptor.Oid.IsValid() && string.IsNullOrWhiteSpace(descriptor.SchemaVersion) && this.IsDescriptorTheOnlyFileInPrezisFolder(descriptor);
		}

		private bool IsDescriptorTheOnlyFileInPrezisFolder(LorvinoDescriptor descriptor)
		{
			var lorvinoPath = this.GetLorvinoFilesRootPath(descriptor);
			var lorvinoDescriptorPath = Path.Combine(lorvinoPath, LorvinoDescriptorFileName);

			// Counts every file matched by "*" and requires exactly one, which must be the
			// descriptor file itself.
			return this.fileManager.DirectoryExists(lorvinoPath)
				   && this.fileManager.GetFiles(lorvinoPath, "*").ToList().Count == 1
				   && this.fileManager.FileExists(lorvinoDescriptorPath);
		}

		[YouMustAwait]
		public async Task<LorvinoDescriptor> MakeACopyAsync(LorvinoDescriptor lorvinoDescriptor, string lorvinoTitle, string lorvinoXml)
		{
			// The random key becomes the processId on the start, step and final log entries, so
			// all entries of one copy run can be matched.
			var processId = this.keyGenerator.GenerateRandomKey(8);

			this.LogMakeACopy(StatusLogFieldValues.Started, lorvinoDescriptor, processId);
			if (lorvinoDescriptor == null)
			{
				// A null source is logged as failed and TryMakeACopy is never called.
				this.LogMakeACopy(StatusLogFieldValues.Failed, lorvinoDescriptor, processId);
				return null;
			}

			var newLorvinoDescriptor = await this.TryMakeACopy(lorvinoDescriptor, lorvinoTitle, lorvinoXml, processId);

			// The final status follows only from whether a new descriptor came back.
			this.LogMakeACopy(newLorvinoDescriptor != null ? StatusLogFieldValues.Successful : StatusLogFieldValues.Failed, lorvinoDescriptor, processId);

			return newLorvinoDescriptor;
		}

		[YouMustAwait]
		public virtual async Task<LorvinoDescriptor> TryMakeACopy(LorvinoDescriptor lorvinoDescriptor, string lorvinoTitle, string lorvinoXml, string processId)
		{
			this.LogMakeACopyStep(MakeACopySteps.CheckLorvinoDescriptorExistsInStore, lorvinoDescriptor: null, processId: processId);
			// The caller's instance is swapped for the one held in the store, so the copy is built
			// from the stored state; an unknown Lid ends the copy with null.
			lorvinoDescriptor = this.FindLorvinoDescriptor(lorvinoDescriptor.Lid);
			if (lorvinoDescriptor == null)
			{
				return null;
			}

			this.LogMakeACopyStep(MakeACopySteps.CreateNewLorvinoDescriptor, lorvinoDescriptor: null, processId: processId);
			// The new Lid is generated against the Lids currently in the list.
			var newLorvinoDescriptor = this.lorvinoDescriptorFactory.CreateLocalCopyOf(lorvinoDescriptor, this.GenerateNewUniqueLid(), lorvinoTitle);

			// The temporary directory is disposed when the block is left, including on each early
			// return below.
			using (var temporaryDirectory = this.userStoragePathProvider.GetTemporaryDirectory())
			{
				this.LogMakeACopyStep(MakeACopySteps.CopyFilesToTempFolder, newLorvinoDescriptor, processId);
				var from = GetLorvinoFilesRootPath(lorvinoDescriptor);
				var lorvinoDescriptorFullPath = Path.Combine(from, LorvinoDescriptorFileName);

				// The descriptor file is left out of the copy so the source's descriptor cannot
				// land in the new folder; the new descriptor is written separately from
				// newLorvinoDescriptor.
				var copyResult = await Task.Run(() => this.fileManager.CopyFolderContent(from, temporaryDirectory.Path, x => !string.Equals(x, lorvinoDescriptorFullPath, StringComparison.OrdinalIgnoreCase)));
				if (!copyResult)
				{
					return null;
				}

				this.LogMakeACopyStep(MakeACopySteps.KeepLatestThumbnailImage, newLorvinoDescriptor, processId);
				// Thumbnail handling happens in the temporary directory before any file reaches
				// the new item's folder.
				this.thumbnailImageCache.KeepLatestThumbnailForCopy(lorvinoDescriptor.Lid, temporaryDirectory);

				this.LogMakeACopyStep(MakeACopySteps.RenameLorvinoXml, newLorvinoDescriptor, processId);
				var oldLorvinoXmlPath = Path.Combine(temporaryDirectory.Path, lorvinoDescriptor.Lid + ".xml");
				var newLorvinoXmlPath = Path.Combine(temporaryDirectory.Path, newLorvinoDescriptor.Lid + ".xml");
				// If lorvinoXml is null or empty the copied file is only renamed; otherwise the
				// given content is written under the new name. In both cases only a file named
				// after the new Lid remains.
				var moveFileResult = await this.CopyOrWriteTemporaryLorvinoXml(lorvinoXml, oldLorvinoXmlPath, newLorvinoXmlPath);
				if (!moveFileResult)
				{
					return null;
				}

				this.LogMakeACopyStep(MakeACopySteps.AddLorvinoDescriptorToStore, newLorvinoDescriptor, processId);
				// The new descriptor is added and written to the new root folder before the
				// remaining files are moved there.
				var saveResult = await this.AddAndSaveLorvinoDescriptorAsync(newLorvinoDescriptor);
				if (!saveResult)
				{
					// The descriptor was already added to the in-memory list, so it has to be
					// removed again here; DeleteLorvino also deletes the new root folder.
					DeleteLorvino(newLorvinoDescriptor);
					return null;
				}

				this.LogMakeACopyStep(MakeACopySteps.MoveFilesFromTempToUserFolder, newLorvinoDescriptor, processId);
				var to = GetLorvinoFilesRootPath(newLorvinoDescriptor);
				// The move runs on a thread-pool thread; on failure DeleteLorvino removes the
				// descriptor from the list and deletes the new root folder.
				var moveResult = await Task.Run(() => this.fileManager.MoveFolderContent(temporaryDirectory.Path, to));
				if (!moveResult)
				{
					DeleteLorvino(newLorvinoDescriptor);
					return null;
				}
			}
			return newLorvinoDescriptor;
		}

		[YouMustAwait]
		public virtual async Task<bool> CopyOrWriteTemporaryLorvinoXml(string lorvinoXml, string oldLorvinoXmlPath, string newLorvinoXmlPath)
		{
			if (string.IsNullOrEmpty(lorvinoXml))
			{
				// With no content supplied, the copied file is only renamed and the move result is
				// returned.
				return this.fileManager.MoveFile(oldLorvinoXmlPath, newLorvinoXmlPath);
			}

			var saveResult = await this.robustFileManager.WriteTextFileExclusivelyAsync(newLorvinoXmlPath, lorvinoXml);
			// The old file is deleted whatever the write returned, and only the write result is
			// reported.
			this.fileManager.DeleteFile(oldLorvinoXmlPath);
			return saveResult;
		}

		public IEnumerable<LorvinoDescriptor> GetRemoteDeletedPrezis()
		{
			// Items that are neither marked as downloaded from the server nor currently local are
			// returned, taken from a snapshot of the list.
			return this.LorvinoDescriptorsClone.FindAll(p => !p.IsLorvinoDescriptorDownloadedFromServer && !p.IsCurrentlyLocal());
		}

		[YouMustAwait]
		public virtual async Task<bool> SaveLorvinoXmlAsync(Lid lid, string lorvinoXml, string tempFolderName = null)
		{
			// If a tempFolderName is specified, this means that we're downloading a file that is not fully downloaded yet,
			// so we're saving it to a temporary location until it's fully downloaded
			var folder = string.IsNullOrEmpty(tempFolderName) ? this.userStoragePathProvider.GetLorvinoFilesRootPath(lid) : this.userStoragePathProvider.GetTemporaryDownloadFolder(lid, tempFolderName);

			var lorvinoXmlFileName = GetLorvinoXmlFileName(lid);
			var lorvinoXmlPath = Path.Combine(folder, lorvinoXmlFileName);
			// The file is named "<lid>.xml" in either the root folder or the temporary download
			// folder.
			return await this.robustFileManager.WriteTextFileExclusivelyAsync(lorvinoXmlPath, lorvinoXml);
		}

		/// <summary>
		/// Update readonly lorvino xml for xml's previously uploaded state
		/// </summary>
		[YouMustAwait]
		public async Task<bool> UpdateLorvinoXmlWithOnlineReferencesAsync(Lid lid, IDictionary<string, UploadMediaEntity> mediaEntities)
		{
			var folder = this.userStoragePathProvider.GetLorvinoFilesRootPath(lid);
			var lorvinoXmlFileName = GetLorvinoXmlFileName(lid);
			var lorvinoXmlPath = Path.Combine(folder, lorvinoXmlFileName);

			// The file's current text is handed to the abstract
			// UpdateLorvinoXmlWithUploadedMediaEntities, and its result is written back under the
			// exclusive update.
			return await this.robustFileManager.UpdateTextFileExclusivelyAsync(lorvinoXmlPath, originalContent => this.UpdateLorvinoXmlWithUploadedMediaEntities(originalContent, mediaEntities));
		}

		[YouMustAwait]
		public abstract Task<string> UpdateLorvinoXmlWithUploadedMediaEntities(string lorvinoXml, IDictionary<string, UploadMediaEntity> mediaEntities);

		public string CreateSyncFolder(Lid lid, string processId)
		{
			if (!lid.IsValid() || string.IsNullOrEmpty(processId))
			{
				// Thrown without a message for an invalid Lid or a null or empty processId.
				throw new ArgumentException();
			}

			// The folder depends on both the Lid and the processId, so syncs with different
			// process ids use different folders.
			var folderPath = this.userStoragePathProvider.GetTemporaryDownloadFolder(lid, processId);
			this.fileManager.CreateFolderWithExceptions(folderPath);
			return folderPath;
		}

		public bool MoveSyncFolderToLorvinoFolderRoot(Lid lid, string processId)
		{
			if (!lid.IsValid() || string.IsNullOrEmpty(processId))
			{
				throw new ArgumentException();
			}

			var syncFolder = this.userStoragePathProvider.GetTemporaryDownloadFolder(lid, processId);
			var lorvinoFolderRootPath = this.userStoragePathProvider.GetLorvinoFilesRootPath(lid);
			// Moves the contents of the temporary download folder into the root folder for the
			// same Lid and returns the move result.
			return this.fileManager.MoveFolderContent(syncFolder, lorvinoFolderRootPath);
		}

		#endregion

		#region private methods

		[YouMustAwait]
		private async Task LoadLorvinoDescriptors()
		{
			var subFolders = this.fileManager.GetSubFolders(this.userStoragePathProvider.GetPrezisContentPath());
			if (subFolders == null)
			{
				// With no subfolders the list stays as empty as the reset left it.
				return;
			}

			var isUploadBlocked = this.productCapabilities.IsUploadBlocked;
			var myContentCacheFolderPath = this.userStoragePathProvider.GetPersonalLibraryCacheFolder();
			// Excludes the personal library cache folder by exact ordinal string comparison.
			var lorvinoFolders = from p in subFolders where !string.Equals(p, myContentCacheFolderPath) select p;

			foreach (var lorvinoFolder in lorvinoFolders)
			{
				// A folder whose only content is one cache file is deleted from disk and logged
				// instead of being loaded.
				if (this.IsFolderWithOnlyOneImageCache(lorvinoFolder))
				{
					this.fileManager.DeleteFolder(lorvinoFolder, true);
					this.structuredLogging.CreateLogEntry(ActionLogFieldValues.DeleteFolderFromContentFolder, ObjectLogFieldValues.Folder, TriggerLogFieldValues.Task)
						.AddField("folder", lorvinoFolder, allowsOverriding: false)
						.WithDebugField()
						.Log();
					
					continue;
				}

				var lorvinoDescriptor = await this.LoadLorvinoDescriptorFromFile(lorvinoFolder);
				if (lorvinoDescriptor == null)
				{
					continue;
				}

				// When uploads are blocked only Public descriptors are added; others are skipped
				// but their folders are kept.
				var isLorvinoDescriptorVisible = !isUploadBlocked || lorvinoDescriptor.PrivacyLevel == DesktopPrivacyLevel.Public;
				if (!isLorvinoDescriptorVisible)
				{
					continue;
				}

				// The derived hook runs before the corruption check, so changes it makes to the
				// descriptor affect that check.
				await this.BeforeLoadingLorvinoDescriptor(lorvinoDescriptor, lorvinoFolder);

				if (this.IsLorvinoCorrupted(lorvinoDescriptor))
				{
					var path = this.userStoragePathProvider.GetLorvinoFilesRootPath(lorvinoDescriptor.Lid);
					this.fileManager.DeleteFolder(path, recursive: true);
					continue;
				}

				// Each loaded descriptor gets a fresh state, and IsDownloaded reflects whether its
				// XML file exists and is not empty.
				lorvinoDescriptor.LorvinoState = new LorvinoState();
				lorvinoDescriptor.IsDownloaded = await IsLorvinoDownloaded(lorvinoDescriptor.Lid);

				// AddLorvinoDescriptor throws ArgumentException when the deserialized Lid is not
				// valid, which ends this loop.
				this.AddLorvinoDescriptor(lorvinoDescriptor);
			}
		}

		public abstract Task BeforeLoadingLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor, string lorvinoFullPath);

		[YouMustAwait]
		public virtual async Task<LorvinoDescriptor> LoadLorvinoDescriptorFromFile(string lorvinoFolder)
		{
			var lorvinoDescriptorFullPath = Path.Combine(lorvinoFolder, LorvinoDescriptorFileName);
			// The descriptor file is read without taking a lock.
			var descriptorContent = await this.robustFileManager.ReadTextWithoutLockingAsync(lorvinoDescriptorFullPath);
			// The Lid is derived from the folder name and used here only for the log entries.
			var lid = Lid.Create(this.fileManager.GetFileName(lorvinoFolder));

			if (string.IsNullOrWhiteSpace(descriptorContent))
			{
				this.structuredLogging.Create(ActionLogFieldValues.LorvinoDescriptorIsEmpty, ObjectLogFieldValues.InvalidLorvino, TriggerLogFieldValues.Task)
					.WithLorvinoIds(oid: null, lid: lid)
					.Log();
				return null;
			}

			var lorvinoDescriptor = this.serializationHelper.Deserialize<LorvinoDescriptor>(descriptorContent);

			// A null result is logged and passed on, and LoadLorvinoDescriptors then skips the
			// folder.
			if (lorvinoDescriptor == null)
			{
				this.structuredLogging.Create(ActionLogFieldValues.LorvinoIsDeserialisedToNull, ObjectLogFieldValues.InvalidLorvino, TriggerLogFieldValues.Task)
					.WithLorvinoIds(oid: null, lid: lid)
					.Log();
			}

			return lorvinoDescriptor;
		}

		protected string GetLorvinoXmlFileName(Lid lid)
		{
			// ChangeExtension replaces any extension in the value: "abc" gives "abc.xml", "a.b"
			// gives "a.xml".
			return Path.ChangeExtension(lid.Value, ".xml");
		}

		/// <summary>
		/// Persists the Lorvino descriptor into the file system
		/// </summary>
		/// <param name="lorvinoDescriptor"></param>
		/// <returns>True if file is saved successfully, false otherwise</returns>
		[YouMustAwait]
		public virtual async Task<bool> SaveLorvinoDescriptorAsync(LorvinoDescriptor lorvinoDescriptor)
		{
			LorvinoDescriptor descriptor;
			// Removing first means a successful write clears the dirty flag; each failure path
			// below puts the descriptor back, so it is retried on the next SaveLorvinoDescriptors
			// pass.
			this.dirtyLorvinoDescriptorsByLid.TryRemove(lorvinoDescriptor.Lid, out descriptor);

			var lorvinoRootPath = this.GetLorvinoFilesRootPath(lorvinoDescriptor);
			if (string.IsNullOrWhiteSpace(lorvinoRootPath))
			{
				this.MakeLorvinoDescriptorDirty(lorvinoDescriptor);
				return false;
			}
			var json = this.serializationHelper.Serialize(lorvinoDescriptor);
			if (string.IsNullOrWhiteSpace(json))
			{
				this.MakeLorvinoDescriptorDirty(lorvinoDescriptor);
				return false;
			}
			
			var lorvinoDescriptorFullPath = Path.Combine(lorvinoRootPath, LorvinoDescriptorFileName);
			// The descriptor is serialized as a whole and written over the file at "<root>/" plus
			// LorvinoDescriptorFileName.
			var success = await this.robustFileManager.WriteTextFileExclusivelyAsync(lorvinoDescriptorFullPath, json);
			if (!success)
			{
				this.MakeLorvinoDescriptorDirty(lorvinoDescriptor);
			}

			return success;
		}

		public virtual void MakeLorvinoDescriptorDirty(LorvinoDescriptor lorvinoDescriptor)
		{
			// Re-marking an already dirty descriptor just replaces the stored reference, so each
			// Lid is saved at most once per SaveLorvinoDescriptors pass.
			this.dirtyLorvinoDescriptorsByLid.AddOrUpdate(lorvinoDescriptor.Lid, lorvinoDescriptor, (_, __) => lorvinoDescriptor);
		}

		private string GetLorvinoFilesRootPath(LorvinoDescriptor lorvinoDescriptor)
		{
			return this.userStoragePathProvider.GetLorvinoFilesRootPath(lorvinoDescriptor.Lid);
		}

		private void LogMakeACopy(StatusLogFieldValues status, LorvinoDescriptor lorvinoDescriptor, string processId)
		{
			// The log entry always carries creation-rights info and the processId; item ids are
			// added only when a descriptor is given.
			var logEntry = this.structuredLogging.Create(ActionLogFieldValues.MakeACopy, ObjectLogFieldValues.Lorvino, TriggerLogFieldValues.User).AddLorvinoCreationRightsInfo().WithProcessId(processId);

			if (lorvinoDescriptor != null)
			{
				logEntry = logEntry.WithLorvinoIds(lorvinoDescriptor).WithDetailedLorvinoInfo(lorvinoDescriptor);
			}

			logEntry.LogWithStatus(status);
		}

		private void LogMakeACopyStep(MakeACopySteps step, LorvinoDescriptor lorvinoDescriptor, string processId)
		{
			// One entry per step, tagged with the step under "make_a_copy_step" and the processId
			// from MakeACopyAsync.
			var logEntry = this.structuredLogging.Create(ActionLogFieldValues.MakeACopyStep, ObjectLogFieldValues.Lorvino, TriggerLogFieldValues.User)
				.WithProcessId(processId)
				.AddField("make_a_copy_step", step, allowsOverriding: false);

			if (lorvinoDescriptor != null)
			{
				logEntry = logEntry.WithLorvinoIds(lorvinoDescriptor).WithDetailedLorvinoInfo(lorvinoDescriptor);
			}

			logEntry.Log();
		}

		public virtual LorvinoDescriptor FindLorvinoDescriptor(Lid lid)
		{
			// Returns the first descriptor whose Lid equals the given one, or null when none does.
			return this.lorvinoDescriptors.Find(p => p.Lid == lid);
		}

		public LorvinoDescriptor GetByLidOrOid(Lid lid, Oid oid)
		{
			// Returns null when neither id is valid, without scanning the list.
			if (!lid.IsValid() && !oid.IsValid())
			{
				return null;
			}

			// An invalid id is ignored in the match; the first descriptor in list order that
			// matches either valid id is returned.
			return this.lorvinoDescriptors.Find(x => (lid.IsValid() && x.Lid == lid) || (oid.IsValid() && x.Oid == oid));
		}

		public virtual Lid GenerateNewUniqueLid()
		{
			// The Lids currently in the list are passed to the key generator to build a new Lid.
			return this.keyGenerator.GenerateNewLorvinoLid(this.LorvinoDescriptorsClone.Select(x => x.Lid));
		}

		#endregion
	}
}
