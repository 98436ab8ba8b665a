/*
 * Produces portable files for every platform requested in one export, running one
 * PortableFileCreator per target in a fixed order, Windows then Mac. The public overload runs the
 * work under a local cancellation coordinator, and the virtual overload does the work with the
 * token it is given. Each target gets a unique destination file name and its own slice of one
 * overall progress range, and all targets share one export Guid. The first failure ends the run;
 * its exception type becomes a PortableCreationResultKind, returned with the destination paths
 * chosen so far.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Utils;

namespace JalleRio.Windows.Desktop.Utils.IO
{
    public class PortableFileManager : IPortableFileManager
    {
        private readonly IObjectFactory objectFactory;
        private readonly IFileManager fileManager;
        private readonly ILocalCancellationCoordinator localCancellationCoordinator;
        private readonly IStructuredLogging structuredLogging;

        public PortableFileManager(IObjectFactory objectFactory, IFileManager fileManager,
            ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory, IStructuredLogging structuredLogging)
        {
            this.objectFactory = objectFactory;
            this.fileManager = fileManager;
            this.structuredLogging = structuredLogging;

            // The coordinator is bound to the CreatingPortable reason and kept for the manager's
            // lifetime.
            localCancellationCoordinator =
                localCancellationCoordinatorFactory.GetLocalCancellationCoordinator(CancellationReason.CreatingPortable);
        }

        public async Task<PortableCreationResult> CreatePortableFileAsync(PortablesCreationArgs args)
        {
            // The second delegate builds the Canceled result, with no file paths, for the
            // cancellation outcome.
            return await localCancellationCoordinator.ExecuteUntilCompletionOrCancellationAsync(
                async cancellationToken => await CreatePortableFileAsync(args, cancellationToken),
                () => new PortableCreationResult(null, PortableCreationResultKind.Canceled, null));
        }

        public virtual async Task<PortableCreationResult> CreatePortableFileAsync(PortablesCreationArgs args, CancellationToken cancellationToken)
        {
            Exception exception = null;
            var resultKind = PortableCreationResultKind.Success;

            var exportId = Guid.NewGuid();

            var filePaths = new List<string>();
            
            try
            {
                // ProgressCallback takes values on a 0–100 scale.
                args.ProgressCallback(0);

                // The fixed order puts Windows before Mac when both are requested, which the
                // progress split below relies on.
                var targets = new[] { PortableTargetType.Win, PortableTargetType.Mac };
                foreach (var target in targets)
                {
                    if (!args.Targets.HasFlag(target))
                    {
                        continue;
                    }

                    // With both targets, Windows covers 0–0.5 and Mac 0.5–1; a single target
                    // covers 0–1.
                    var progressMin = ProgressMin(target, args.Targets);
                    var progressMax = ProgressMax(target, args.Targets);

                    var destinationFilePath = fileManager.GetUniqueFileName(Path.Combine(args.SelectedFilePath, DestinationFileName(target, args.LorvinoDescriptor.Title)));
                    // Recorded before creation, so the result lists the path even if that target
                    // then fails.
                    filePaths.Add(destinationFilePath);

                    // The creator reports 0–100; for Mac with both targets, d = 40 gives 100 × 0.5
                    // + 40 × 0.5 = 70. The using block disposes the creator even when a step
                    // throws.
                    using (var portableFileCreator = objectFactory.CreatePortableFileCreator(new PortableCreationArgs(args, target, destinationFilePath, cancellationToken, Observer.Create<double>(d => args.ProgressCallback(100 * progressMin + d * (progressMax - progressMin))), exportId)))
                    {
                        await portableFileCreator.CreatePortableFileAsync();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Any exception leaves the loop, so targets after the failing one are not
                // attempted; cancellation keeps no exception in the result.
                resultKind = PortableCreationResultKind.Canceled;
            }
            catch (PortableFileCreationException ex)
            {
                structuredLogging.Create(ActionLogFieldValues.Export, ObjectLogFieldValues.PortableFileCreationException, TriggerLogFieldValues.Exception)
                    .WithErrorMessage(ex.Info)
                    .LogError();

                // Only this kind is logged, and its Kind becomes the result.
                resultKind = ex.Kind;
                exception = ex;
            }
            catch (UnauthorizedAccessException)
            {
                // Access denied keeps no exception, like NoAvailableSpace below.
                resultKind = PortableCreationResultKind.AccessDenied;
            }
            catch (IOException ex)
            {
                // A full disk gets its own kind; other IO errors count as Error and keep the
                // exception.
                if (ex.IsNoAvailableSpace())
                {
                    resultKind = PortableCreationResultKind.NoAvailableSpace;
                }
                else
                {
                    resultKind = PortableCreationResultKind.Error;
                    exception = ex;
                }
            }
            catch (Exception ex)
            {
                resultKind = PortableCreationResultKind.Error;
                exception = ex;
            }

            return new PortableCreationResult(filePaths, resultKind, exception);
        }

        /// <summary>
        /// Mac with Win|Mac gives 0.5; Mac alone, or Win, gives 0.
        /// </summary>
        private double ProgressMin(PortableTargetType target, PortableTargetType allTargets)
        {
            if (target == PortableTargetType.Mac && allTargets.HasFlag(PortableTargetType.Win))
            {
                return 0.5;
            }

            return 0d;
        }

        private double ProgressMax(PortableTargetType target, PortableTargetType allTargets)
        {
            // Win with Win|Mac gives 0.5; every other case gives 1.
            if (target == PortableTargetType.Win && allTargets.HasFlag(PortableTargetType.Mac))
            {
                return 0.5;
            }

            return 1d;
        }

        private string DestinationFileName(PortableTargetType target, string title)
        {
            // Any value other than Win gets the Mac name and a .zip extension; the title goes
            // through ToValidFileName with 20.
            switch (target)
            {
                case PortableTargetType.Win:
                    return $"Lorvino WIN {title.ToValidFileName(20)}.exe";
                default:
                    return $"Lorvino MAC {title.ToValidFileName(20)}.zip";
            }
        }
    }
}
