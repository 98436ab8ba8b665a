/*
 * Checks an app cast feed for a newer version, downloads its changelog and updater into a
 * per-version folder, verifies an MD5 checksum, and announces the ready update through an
 * observable. During construction it scans earlier download folders, deletes the incomplete ones
 * and those not newer than the running assembly, and keeps the newest as
 * LatestDownloadedUpdateInfo. Foreground and background checks share one flow: claim the single
 * check slot, download and parse the app cast, then re-announce, download or report no update.
 * Marker files in a metadata subfolder record a passed checksum, a critical update and the last
 * notification time.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using NorbeTia.Interfaces;
using NorbeTia.Models.Update;
using NorbeTia.ViewModels.Update;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Services.Interfaces.Core;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Logging.Utils;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Core.Utils.Sync;
using JalleRio.Windows.Common.Interfaces.IO;

namespace NorbeTia.Utils.Update
{
	public class CoreAutoUpdater : ICoreAutoUpdater
	{
		#region Constans, fields

		/// <summary>
		/// Subfolder of each version folder that holds the changelog and marker files, keeping them
		/// out of the folder's top level, where ProcessDownloadedUpdateInfo expects exactly one
		/// file, the updater.
		/// </summary>
		private const string MetadataFolderName = "metadata";

		private const string ChangeLogFileName = "changelog.html";

		/// <summary>
		/// Empty marker written only after the checksum passes; the startup scan treats a folder
		/// without it as incomplete and deletes it.
		/// </summary>
		private const string ChecksumOkFileName = "checksum.ok";

		/// <summary>
		/// Empty marker whose presence makes the stored update count as critical.
		/// </summary>
		private const string CriticalFileName = "critical";

		private const string LastNotificationFileName = "notif";

		private readonly ICoreUpdateService coreUpdateService;

		private readonly IAppCastParser appCastParser;

		private readonly ICoreDialogDisplayer dialogDisplayer;

		private readonly ISchedulerHelper schedulerHelper;

		private readonly ICoreUserStoragePathProvider userStoragePathProvider;

		private readonly IFileManager fileManager;

		private readonly ICoreViewManager viewManager;

		private readonly IKeyGenerator keyGenerator;

		private readonly IDiagnosticsLoggingHelper diagnosticsLoggingHelper;

		private readonly IStructuredLogging structuredLogging;

		/// <summary>
		/// Version of the executing assembly, the baseline for every comparison with the app cast
		/// and with stored download folders.
		/// </summary>
		private readonly Version installedVersion;

		/// <summary>
		/// Receives each update that is ready to install, from a fresh download or from a matching
		/// earlier one; the constructor's scan sets LatestDownloadedUpdateInfo but emits nothing.
		/// </summary>
		private readonly ISubject<DownloadedUpdateInfo> updateAvailable;

		/// <summary>
		/// Non-null only while a check runs, so it also serves as the one-check-at-a-time slot,
		/// taken and released with Interlocked.
		/// </summary>
		private IDownloadUpdaterViewModel downloadUpdaterViewModel;


		#endregion

		#region Public methods

		public CoreAutoUpdater(
			IStructuredLogging structuredLogging,
			ICoreUpdateService coreUpdateService,
			IAppCastParser appCastParser,
			ICoreDialogDisplayer dialogDisplayer,
			ISchedulerHelper schedulerHelper,
			ICoreViewManager viewManager,
			ICoreUserStoragePathProvider userStoragePathProvider,
			IFileManager fileManager,
			IKeyGenerator keyGenerator,
			IDiagnosticsLoggingHelper diagnosticsLoggingHelper)
		{
			this.structuredLogging = structuredLogging;
			this.coreUpdateService = coreUpdateService;
			this.appCastParser = appCastParser;
			this.dialogDisplayer = dialogDisplayer;
			this.schedulerHelper = schedulerHelper;
			this.viewManager = viewManager;
			this.userStoragePathProvider = userStoragePathProvider;
			this.fileManager = fileManager;
			this.keyGenerator = keyGenerator;
			this.diagnosticsLoggingHelper = diagnosticsLoggingHelper;

			this.installedVersion = Assembly.GetExecutingAssembly().GetName().Version;

			this.updateAvailable = new Subject<DownloadedUpdateInfo>();
			// Runs the disk scan inside the constructor, so stale folders are deleted as soon as
			// the object is built.
			this.LatestDownloadedUpdateInfo = this.GetLatestDownloadedUpdateInfo();
		}

		public string AppCastUrl { get; set; }

		public AppCast AppCast { get; private set; }

		public IObservable<DownloadedUpdateInfo> UpdateAvailable
		{
			get
			{
				return this.updateAvailable;
			}
		}

		public DownloadedUpdateInfo LatestDownloadedUpdateInfo { get; private set; }

		public async Task CheckForUpdatesAsync()
		{
			// When another check already holds the slot, the else branch only shows that check's
			// view model again.
			if (this.StartNewDownloadProcessInfo())
			{
				this.LogCheckForUpdateStarted(background: false);

				try
				{
					using (var timeMeasure = new TimeMeasure())
					{
						this.viewManager.ShowDownloadUpdateView(this.downloadUpdaterViewModel);

						await this.DownloadAppCastAsync();

						// Holds the download view open until MinimumLoadingTime has passed since
						// the measure was created, even when the app cast arrives sooner.
						await timeMeasure.EnsureTimePassed(this.schedulerHelper.MinimumLoadingTime);
					}

					await this.CheckAppCastAndDownloadUpdateIfNeededAsync();

					this.LogCheckForUpdateFinishedSuccesfully(background: false);
				}
				catch (Exception ex)
				{
					// Foreground failures are not rethrown; the user sees DownloadFailed in the
					// view, whereas the background variant rethrows.
					this.LogCheckForUpdateFailed(background: false, ex: ex);
					this.downloadUpdaterViewModel.Status = CheckForUpdateStatus.DownloadFailed;
				}
				finally
				{
					this.ClearDownloadProcessInfo();
				}
			}
			else
			{
				this.viewManager.ShowDownloadUpdateView(this.downloadUpdaterViewModel);
			}
		}

		public async Task CheckingForUpdatesInBackgroundAsync(CancellationToken cancellationToken)
		{
			if (this.StartNewDownloadProcessInfo())
			{
				this.LogCheckForUpdateStarted(background: true);

				try
				{
					await this.DownloadAppCastAsync();

					await this.CheckAppCastAndDownloadUpdateIfNeededAsync();

					this.LogCheckForUpdateFinishedSuccesfully(background: true);
				}
				catch (Exception ex)
				{
					this.LogCheckForUpdateFailed(background: true, ex: ex);
					throw;
				}
				finally
				{
					// Releases the slot on success and failure alike, so the next check can start.
					this.ClearDownloadProcessInfo();
				}
			}
		}

		public virtual bool StartNewDownloadProcessInfo()
		{
			// Eight-character key that ties together the log entries of this one run.
			var processId = this.keyGenerator.GenerateRandomKey(8);

			// Installs the new view model only if the slot is null and returns true just for that
			// caller; a losing call discards the key and view model it built.
			return Interlocked.CompareExchange(ref this.downloadUpdaterViewModel, new DownloadUpdaterViewModel(processId), null) == null;
		}

		public virtual void ClearDownloadProcessInfo()
		{
			Interlocked.Exchange(ref this.downloadUpdaterViewModel, null);
		}

		public virtual async Task DownloadAppCastAsync()
		{
			var appCastString = await this.coreUpdateService.DownloadAppCastAsync(this.AppCastUrl, CancellationToken.None);
			// A null result is not handled here; CheckAppCastAndDownloadUpdateIfNeededAsync turns
			// it into DownloadUpdateFailedException.
			this.AppCast = this.appCastParser.Parse(appCastString, this.installedVersion);
		}

		public virtual async Task CheckAppCastAndDownloadUpdateIfNeededAsync()
		{
			if (this.AppCast == null)
			{
				var errorMessage = string.Format("Could not download appcast from {0}", this.AppCastUrl);
				throw new DownloadUpdateFailedException(errorMessage);
			}

			if (this.AppCast.UpdateVersion == this.LatestDownloadedUpdateInfo?.UpdateVersion)
			{
				this.downloadUpdaterViewModel.TryClose();
				this.updateAvailable.OnNext(this.LatestDownloadedUpdateInfo);
			}
			else if (this.installedVersion < this.AppCast?.UpdateVersion)
			{
				await this.DownloadNewVersionAsync();
			}
			else
			{
				this.downloadUpdaterViewModel.Status = CheckForUpdateStatus.NoUpdateFound;
			}
		}
		#endregion


		public virtual async Task DownloadNewVersionAsync()
		{
			this.downloadUpdaterViewModel.Status = CheckForUpdateStatus.DownloadingUpdate;

			// ProcessDownloadedUpdateInfo later parses this folder's name back into the update
			// version.
			var downloadPath = this.userStoragePathProvider.GetUpdaterDownloadPath(this.AppCast.UpdateVersion);
			var changelogFilePath = Path.Combine(downloadPath, MetadataFolderName, ChangeLogFileName);
			var updaterFilePath = Path.Combine(downloadPath, this.AppCast.GetUpdaterFileName());

			try
			{
				// The changelog is fetched without a view model, so only the updater download
				// drives the progress display.
				await this.DownloadUpdateFileAsync(this.AppCast.ChangelogUrl, changelogFilePath);
				await this.DownloadUpdateFileAsync(this.AppCast.DownloadUrl, updaterFilePath, this.downloadUpdaterViewModel);

				if (!this.IsCheckSumCorrect(updaterFilePath))
				{
					var errorMessage = string.Format("Could not download update from {0}: checksum check failed.", this.AppCast.DownloadUrl);
					throw new DownloadUpdateFailedException(errorMessage);
				}

				// Written only after verification, so a download that stops part-way leaves no
				// marker and the next startup scan removes the folder.
				await this.fileManager.WriteTextFileAsync(Path.Combine(downloadPath, MetadataFolderName, ChecksumOkFileName), "");
				if (this.AppCast.UpdateType == UpdateType.Critical)
				{
					await this.fileManager.WriteTextFileAsync(Path.Combine(downloadPath, MetadataFolderName, CriticalFileName), "");
				}

				this.downloadUpdaterViewModel.TryClose();

				// Recorded before emitting, so a later check against the same app cast version
				// takes the re-announce branch.
				this.LatestDownloadedUpdateInfo = new DownloadedUpdateInfo
				{
					InstalledVersion = this.installedVersion,
					UpdateVersion = this.AppCast.UpdateVersion,
					UpdaterPath = updaterFilePath,
					ReleaseNotesPath = changelogFilePath,
					UpdateType = this.AppCast.UpdateType
				};
				this.updateAvailable.OnNext(this.LatestDownloadedUpdateInfo);
			}
			catch
			{
				// Any failure, including a bad checksum, removes the whole version folder
				// recursively before the exception goes on to the caller.
				this.fileManager.DeleteFolder(downloadPath, true);
				this.downloadUpdaterViewModel.Status = CheckForUpdateStatus.DownloadFailed;
				throw;
			}
		}

		#region LastNotificationTime

		public DateTime GetLastNotificationTime(DownloadedUpdateInfo updateInfo)
		{
			var lastNotificationFilePath = Path.Combine(this.userStoragePathProvider.GetUpdaterDownloadPath(updateInfo.UpdateVersion), MetadataFolderName, LastNotificationFileName);

			DateTime lastNotificationTime;
			// Text that cannot be parsed gives DateTime.MinValue, which callers can treat as never
			// notified.
			if (!DateTime.TryParse(this.fileManager.ReadTextFile(lastNotificationFilePath), CultureInfo.InvariantCulture, DateTimeStyles.None, out lastNotificationTime))
			{
				return DateTime.MinValue;
			}

			return lastNotificationTime;
		}

		public void SaveNotificationTimeUtc(DownloadedUpdateInfo updateInfo, DateTime lastNotificationTime)
		{
			var lastNotificationFilePath = Path.Combine(this.userStoragePathProvider.GetUpdaterDownloadPath(updateInfo.UpdateVersion), MetadataFolderName, LastNotificationFileName);

			// Invariant culture matches the parse in GetLastNotificationTime; the general date
			// format keeps only whole seconds and no DateTimeKind.
			this.fileManager.WriteTextFile(lastNotificationFilePath, lastNotificationTime.ToString(CultureInfo.InvariantCulture));
		}
		#endregion


		public virtual async Task DownloadUpdateFileAsync(string downloadUrl, string localFilePath, IDownloadUpdaterViewModel downloadVM = null)
		{
			// Do updates the view on each progress item; awaiting LastOrDefaultAsync makes the
			// task finish when the download sequence completes and rethrow its error.
			await this.coreUpdateService
				.DownloadAsync(downloadUrl, localFilePath, CancellationToken.None)
				.Do(progress =>
					{
						if (downloadVM == null)
						{
							return;
						}

						if (progress.TotalFileSizeInBytes.HasValue)
						{
							// Example: 52,428,800 bytes / 1,048,576 = 50 MB, rounded to the
							// nearest whole number.
							downloadVM.DownloadSizeInMB = (int)Math.Round(((double)progress.TotalFileSizeInBytes.Value) / (1024 * 1024));
						}

						downloadVM.ProgressValue = progress.ProgressValue;
					})
				.LastOrDefaultAsync();
		}

		public virtual DownloadedUpdateInfo GetLatestDownloadedUpdateInfo()
		{
			DownloadedUpdateInfo latestUpdate = null;

			var updaterDirList = this.fileManager.GetSubFolders(this.userStoragePathProvider.UpdateDownloadFolder);
			foreach (var updaterDir in updaterDirList)
			{
				try
				{
					var updateInfo = this.ProcessDownloadedUpdateInfo(updaterDir);

					// Folders that are incomplete, or whose version is not newer than the
					// installed one, are deleted from disk.
					if (updateInfo == null || updateInfo.UpdateVersion <= this.installedVersion)
					{
						this.fileManager.DeleteFolder(updaterDir, true);
						continue;
					}

					// Keeps the highest version seen, so the result does not depend on the order
					// of the subfolders.
					if (latestUpdate == null || updateInfo?.UpdateVersion > latestUpdate.UpdateVersion)
					{
						latestUpdate = updateInfo;
					}
				}
				catch (Exception ex)
				{
					// A folder whose processing throws, such as a name that is not a version, is
					// logged and skipped but not deleted.
					this.diagnosticsLoggingHelper.LogException(ex);
				}
			}

			return latestUpdate;
		}

		public virtual DownloadedUpdateInfo ProcessDownloadedUpdateInfo(string updateDir)
		{
			var metadataDir = Path.Combine(updateDir, MetadataFolderName);

			if (this.fileManager.FileExists(Path.Combine(metadataDir, ChecksumOkFileName)))
			{
				// Throws when the folder name is not a valid version string;
				// GetLatestDownloadedUpdateInfo catches it.
				var updateVersion = new Version(Path.GetFileName(updateDir));

				var updaterDirFiles = this.fileManager.GetFiles(updateDir, "*.*");
				// Any other count of files means the folder is not in the expected state, and it
				// is reported as no update.
				if (updaterDirFiles.Length == 1)
				{
					return new DownloadedUpdateInfo
					{
						InstalledVersion = this.installedVersion,
						UpdateVersion = updateVersion,
						ReleaseNotesPath = Path.Combine(metadataDir, ChangeLogFileName),
						UpdaterPath = updaterDirFiles[0],
						UpdateType = this.fileManager.FileExists(Path.Combine(metadataDir, CriticalFileName)) ? UpdateType.Critical : UpdateType.Normal
					};
				}
			}

			return null;
		}

		public virtual bool IsCheckSumCorrect(string filePath)
		{
			// An app cast without a checksum skips verification and counts as a pass.
			if (string.IsNullOrEmpty(this.AppCast.CheckSum))
			{
				return true;
			}

			using (var stream = this.fileManager.OpenFileRead(filePath))
			{
				if (stream == null)
				{
					// A file that cannot be opened fails the check, which makes
					// DownloadNewVersionAsync delete the download.
					return false;
				}

				using (var md5 = MD5.Create())
				{
					var hash = md5.ComputeHash(stream);

					var seed = string.Empty;
					// BitConverter yields dashed uppercase hex such as "9E-10-…"; joining the
					// chunks gives 32 uppercase characters, and the case-sensitive comparison
					// rejects a lowercase checksum.
					var checksum = BitConverter.ToString(hash).Split('-').Aggregate(seed, (current, chunk) => current + chunk);

					return checksum == this.AppCast.CheckSum;
				}
			}
		}

		/// <summary>
		/// Foreground checks log as force_check, background checks as timer.
		/// </summary>
		private TriggerLogFieldValues GetTriggerValueForUpdateProcess(bool background)
		{
			if (!background)
			{
				return TriggerLogFieldValues.force_check;
			}

			return TriggerLogFieldValues.timer;
		}

		private void LogCheckForUpdateStarted(bool background)
		{
			// Reads ProcessId from the active view model, so each logging helper must run before
			// ClearDownloadProcessInfo empties the slot.
			this.structuredLogging.Create(ActionLogFieldValues.Update, ObjectLogFieldValues.desktop_client, this.GetTriggerValueForUpdateProcess(background)).WithProcessId(this.downloadUpdaterViewModel.ProcessId).LogWithStatus(StatusLogFieldValues.Started);
		}

		private void LogCheckForUpdateFinishedSuccesfully(bool background)
		{
			this.structuredLogging.Create(ActionLogFieldValues.Update, ObjectLogFieldValues.desktop_client, this.GetTriggerValueForUpdateProcess(background)).WithProcessId(this.downloadUpdaterViewModel.ProcessId).WithNextVersion(this.AppCast?.UpdateVersion).LogWithStatus(StatusLogFieldValues.Finished);
		}

		private void LogCheckForUpdateFailed(bool background, Exception ex)
		{
			this.structuredLogging.Create(ActionLogFieldValues.Update, ObjectLogFieldValues.desktop_client, this.GetTriggerValueForUpdateProcess(background)).WithProcessId(this.downloadUpdaterViewModel.ProcessId).AddExceptionInformation(ex).WithNextVersion(this.AppCast?.UpdateVersion).LogWithStatus(StatusLogFieldValues.Failed);
		}
	}
}
