/*
 * Runs one application update session at a time: a shared single executor is acquired before
 * checking for updates, and it is released either when the check fails or when the returned
 * downloader is disposed. Subclasses supply the session state, the update check, the download and
 * the install. The base class chains these into a check, download and install flow and writes
 * Started, Successful, Failed or Cancelled log entries keyed by the session id. A foreground call
 * returns a downloader that the caller must dispose, while the background call wraps the same flow
 * in a shared observable of progress events. Release notes HTML is also read from a file, scaled
 * to the screen DPI and cached.
 */
using System;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Threading;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Utils.Sync;
using JalleRio.Windows.Desktop.Helpers;
using JalleRio.Windows.Desktop.Interfaces;

namespace JalleRio.Windows.Desktop.Utils.Update
{
    /// <summary>
    /// Base for concrete updaters; TSession carries per-run data such as the session id, the
    /// trigger and the target version, all of which go into log entries.
    /// </summary>
    public abstract class ApplicationUpdater<TSession, TUpdateInfo> : IApplicationUpdater<TUpdateInfo>
        where TSession : UpdateSessionState
        where TUpdateInfo : UpdateInfo
    {
        /// <summary>
        /// Inner HTML placed into the release notes template when the release notes file is missing
        /// or blank.
        /// </summary>
        private const string FallbackReleaseNotesWithoutCss =
            "<ul><li>Minor stability improvements</li>" +
            "<li>Some bug fixes</li></ul>";

        /// <summary>
        /// Prevents overlapping update runs; each successful TryToAcquire is paired with a Release,
        /// done here on failure or by the downloader's Dispose.
        /// </summary>
        private readonly ISingleExecutor singleExecutor;

        private readonly IStructuredLogging structuredLogging;
        private readonly IFileManager fileManager;
        private readonly IEmbeddedResourceManager resourceManager;
        private readonly IEnvironmentInfoProvider environmentInfoProvider;

        /// <summary>
        /// Shared progress stream of the background run in progress, so that a second background
        /// call made while the executor is held gets the same stream.
        /// </summary>
        private IObservable<ApplicationUpdateEvent> updateProgress;

        public ApplicationUpdater(
            ISingleExecutor singleExecutor,
            IStructuredLogging structuredLogging,
            IFileManager fileManager,
            IEmbeddedResourceManager resourceManager,
            IEnvironmentInfoProvider environmentInfoProvider)
        {
            this.singleExecutor = singleExecutor;

            this.structuredLogging = structuredLogging;
            this.fileManager = fileManager;
            this.resourceManager = resourceManager;
            this.environmentInfoProvider = environmentInfoProvider;

            // Falls back to 1.0.0 when no version is reported; a string that Version cannot parse
            // makes the constructor throw.
            this.InstalledVersion = new Version(this.environmentInfoProvider.AppVersion ?? "1.0.0");
        }

        public virtual Version InstalledVersion { get; }

        public IObservable<bool> IsUpdateInProgressChanged => this.singleExecutor.StatusChanged;

        public bool IsUpdateInProgress => this.singleExecutor.IsRunning;

        public virtual TUpdateInfo LatestDownloadedUpdateInfo { get; protected set; }


        /// <summary>
        /// Returns null when another update is already running. Otherwise the caller owns the
        /// returned downloader and must dispose it to free the executor and the session state.
        /// </summary>
        [ItemCanBeNull]
        public async Task<IApplicationUpdateDownloader> CheckForUpdatesAsync(UpdateStartedFrom startedFrom, CancellationToken cancellationToken)
        {
            if (!this.singleExecutor.TryToAcquire())
            {
                return null;
            }

            var state = this.CreateUpdateSessionState(startedFrom, cancellationToken);

            // Once the executor is acquired, an exception from the check must release it here,
            // because no downloader exists yet to do so.
            try
            {
                return await this.CheckForUpdatesWithStateAsync(state);
            }
            catch
            {
                state.Dispose();
                this.singleExecutor.Release();

                throw;
            }
        }

        /// <summary>
        /// Runs check, download and install without a caller-held downloader, reporting progress as
        /// events.
        /// </summary>
        public IObservable<ApplicationUpdateEvent> CheckForUpdatesInBackgroundAsync(CancellationToken cancellationToken)
        {
            if (!this.singleExecutor.TryToAcquire())
            {
                // An overlapping call joins the run already in progress instead of starting
                // another.
                return this.updateProgress;
            }

            // Publish().AutoConnect() starts the work on the first subscription and shares it with
            // later subscribers, so the session runs once however many observers attach.
            this.updateProgress = Observable.Create<ApplicationUpdateEvent>(async observer =>
            {
                var state = this.CreateUpdateSessionState(null, cancellationToken);

                try
                {
                    observer.OnNext(new CheckingForUpdate());

                    // Disposing the downloader after UpdateAsync releases the executor on the
                    // normal path; UpdateAsync catches its own exceptions and reports them to the
                    // observer.
                    using (var downloader = await this.CheckForUpdatesWithStateAsync(state))
                    {
                        await downloader.UpdateAsync(observer);
                    }
                }
                catch (Exception ex)
                {
                    // Reached when the check itself throws before a downloader exists, so the
                    // state and the executor are released here.
                    state.Dispose();
                    observer.OnError(ex);
                    this.singleExecutor.Release();
                }
                finally
                {
                    // Clearing the shared stream when the run ends lets the next background call
                    // build a fresh one.
                    this.updateProgress = null;
                }
            }).Publish().AutoConnect();

            return this.updateProgress;
        }


        /// <summary>
        /// Logs Started, runs the subclass check, and logs Successful straight away when nothing is
        /// available.
        /// </summary>
        public virtual async Task<ApplicationUpdateDownloader> CheckForUpdatesWithStateAsync(TSession state)
        {
            this.LogUpdateStatus(StatusLogFieldValues.Started, state);

            var updateInfo = await this.CheckForUpdatesAsync(state);

            if (!updateInfo.IsUpdateAvailable)
            {
                this.LogUpdateStatus(StatusLogFieldValues.Successful, state);
            }

            return new ApplicationUpdateDownloader(this, state, updateInfo);
        }

        public abstract TUpdateInfo GetLatestDownloadedUpdateInfo();

        public abstract TSession CreateUpdateSessionState(UpdateStartedFrom? startedFrom, CancellationToken cancellationToken);

        public abstract Task<CheckForUpdateResult> CheckForUpdatesAsync(TSession state);

        public abstract Task DownloadUpdateAsync(TSession state, IObserver<ApplicationUpdateEvent> observer);

        public abstract Task InstallUpdateAsync(TSession state, IObserver<ApplicationUpdateEvent> observer);

        /// <summary>
        /// A null trigger and any value not listed both map to Unknown.
        /// </summary>
        private TriggerLogFieldValues GetTriggerValueForUpdateProcess(UpdateStartedFrom? startedFrom)
        {
            if (startedFrom == null)
            {
                return TriggerLogFieldValues.Unknown;
            }

            switch (startedFrom)
            {
                case UpdateStartedFrom.SettingsPage:
                    return TriggerLogFieldValues.SettingsMenu;
                case UpdateStartedFrom.RetryInstallFromDialog:
                    return TriggerLogFieldValues.RetryFromDialog;
                case UpdateStartedFrom.MainMenu:
                    return TriggerLogFieldValues.MainMenu;
                default:
                    return TriggerLogFieldValues.Unknown;
            }
        }

        /// <summary>
        /// Builds one log entry per call with the session id and trigger. Failed also carries
        /// exception details, every status except Started carries the target version, and any other
        /// status value logs nothing.
        /// </summary>
        public virtual void LogUpdateStatus(
            StatusLogFieldValues status,
            TSession state,
            Exception ex = null)
        {
            var trigger = this.GetTriggerValueForUpdateProcess(state.StartedFrom);

            switch (status)
            {
                case StatusLogFieldValues.Started:
                    this.structuredLogging
                        .Create(ActionLogFieldValues.Update, ObjectLogFieldValues.Update, trigger)
                        .WithProcessId(state.SessionId)
                        .LogWithStatus(StatusLogFieldValues.Started);
                    break;
                case StatusLogFieldValues.Successful:
                    this.structuredLogging
                        .Create(ActionLogFieldValues.Update, ObjectLogFieldValues.Update, trigger)
                        .WithProcessId(state.SessionId)
                        .WithNextVersion(state.UpdateVersion)
                        .LogWithStatus(StatusLogFieldValues.Successful);
                    break;
                case StatusLogFieldValues.Failed:
                    this.structuredLogging
                        .Create(ActionLogFieldValues.Update, ObjectLogFieldValues.Update, trigger)
                        .WithProcessId(state.SessionId)
                        .WithExceptionInformationIfNotNull(ex)
                        .WithNextVersion(state.UpdateVersion)
                        .LogWithStatus(StatusLogFieldValues.Failed);
                    break;
                case StatusLogFieldValues.Cancelled:
                    this.structuredLogging
                        .Create(ActionLogFieldValues.Update, ObjectLogFieldValues.Update, trigger)
                        .WithProcessId(state.SessionId)
                        .WithNextVersion(state.UpdateVersion)
                        .LogWithStatus(StatusLogFieldValues.Cancelled);
                    break;
            }
        }


        public virtual string ReleaseNotesHtmlFilePath { get; set; }

        public virtual string CachedReleaseNotes { get; set; }

        /// <summary>
        /// Returns the cached HTML when present; otherwise it reads the file, scales it and caches
        /// the result.
        /// </summary>
        public string ReadOrGetCachedReleaseNotesHtml()
        {
            if (!string.IsNullOrWhiteSpace(this.CachedReleaseNotes))
            {
                return this.CachedReleaseNotes;
            }

            // A scale factor of 1.5 gives "zoom: 150%;", which replaces the template's 100% zoom;
            // the int cast truncates, so 1.255 gives 125%.
            string ZoomScaleTransformation = $"zoom: {(int)(DpiHelper.GetScaleFactor() * 100)}%;";

            var releaseNotesHtml = this.fileManager.ReadTextFile(this.ReleaseNotesHtmlFilePath);

            if (!string.IsNullOrWhiteSpace(releaseNotesHtml))
            {
                this.CachedReleaseNotes = releaseNotesHtml.Replace("zoom: 100%;", ZoomScaleTransformation);

                return this.CachedReleaseNotes;
            }

            // The fallback is built from the embedded template but never stored in the cache, so
            // it is rebuilt on every call until the file has content.
            return this.CreateCssFormattedReleaseNotes(FallbackReleaseNotesWithoutCss).Replace("zoom: 100%;", ZoomScaleTransformation);
        }

        public virtual string CreateCssFormattedReleaseNotes(string innerHtmlReleaseNotes)
        {
            // Uses plain text replacement of {0}, so every {0} in the template is replaced and
            // other braces need no escaping.
            return this.resourceManager.ReadResourceFile("releaseNotesTemplate.html").Replace("{0}", innerHtmlReleaseNotes);
        }

        /// <summary>
        /// Handle returned by a check; it holds the session and the executor slot until disposed
        /// and runs the download and install for that session.
        /// </summary>
        public class ApplicationUpdateDownloader : IApplicationUpdateDownloader, IDisposable
        {
            private readonly TSession state;
            private readonly ApplicationUpdater<TSession, TUpdateInfo> updater;

            public ApplicationUpdateDownloader(
                ApplicationUpdater<TSession, TUpdateInfo> updater,
                TSession state,
                CheckForUpdateResult updateInfo)
            {
                this.updater = updater;
                this.state = state;

                this.CheckForUpdateResult = updateInfo;
            }

            public CheckForUpdateResult CheckForUpdateResult { get; }

            /// <summary>
            /// Ends the session by disposing the state and releasing the executor, which lets the
            /// next update start.
            /// </summary>
            public void Dispose()
            {
                this.state.Dispose();
                this.updater.singleExecutor.Release();
            }

            /// <summary>
            /// Only writes a cancellation log entry; it stops no running work and releases nothing,
            /// so Dispose is still required.
            /// </summary>
            public void CancelUpdate()
            {
                if (this.CheckForUpdateResult.IsUpdateAvailable)
                {
                    this.updater.LogUpdateStatus(StatusLogFieldValues.Cancelled, this.state);
                }
            }

            /// <summary>
            /// Nothing runs until subscription, and each subscription runs UpdateAsync again; when
            /// no update is available the stream completes at once.
            /// </summary>
            public IObservable<ApplicationUpdateEvent> DownloadAndInstallUpdateAsync()
            {
                if (this.CheckForUpdateResult.IsUpdateAvailable)
                {
                    return Observable.Create<ApplicationUpdateEvent>(observer => this.UpdateAsync(observer));
                }

                return Observable.Empty<ApplicationUpdateEvent>();
            }

            public virtual async Task UpdateAsync(IObserver<ApplicationUpdateEvent> observer)
            {
                try
                {
                    // When no update is available this goes straight to completion and logs
                    // Successful.
                    if (this.CheckForUpdateResult.IsUpdateAvailable)
                    {
                        // An update that is already downloaded skips the download and is only
                        // installed.
                        if (!this.CheckForUpdateResult.IsUpdateDownloaded)
                        {
                            await this.updater.DownloadUpdateAsync(this.state, observer);
                        }

                        await this.updater.InstallUpdateAsync(this.state, observer);
                    }

                    observer.OnCompleted();
                    this.updater.LogUpdateStatus(StatusLogFieldValues.Successful, this.state);
                }
                catch (Exception ex) when (ex.IsCanceledException())
                {
                    // Cancellation reaches the observer as an error but is logged as Cancelled
                    // rather than Failed.
                    observer.OnError(ex);
                    this.updater.LogUpdateStatus(StatusLogFieldValues.Cancelled, this.state);
                }
                catch (Exception ex)
                {
                    observer.OnError(ex);
                    this.updater.LogUpdateStatus(StatusLogFieldValues.Failed, this.state, ex);
                }
            }
        }
    }

    public static class ApplicationUpdaterLoggingExtensions
    {
        /// <summary>
        /// Adds the update_to field; a null version is written as an empty string.
        /// </summary>
        public static IStructuredLogEntry WithNextVersion(this IStructuredLogEntry logEntry, Version nextVersion)
        {
            return logEntry.AddField("update_to", nextVersion == null ? string.Empty : nextVersion.ToString(), false);
        }
    }
}
