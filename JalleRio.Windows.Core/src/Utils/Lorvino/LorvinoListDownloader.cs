/*
 * Refreshes the remote item list. One request fetches the whole list, and each entry goes through
 * the remote processor to be added to or updated in the store. Only entries that are non-null, not
 * deleted and not flagged by the remover are returned. Start, success, cancellation and failure
 * are each written as a structured log entry.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using LogFields = JalleRio.Windows.Common.Logging.Models.LogFields;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
	public class LorvinoListDownloader : ILorvinoListDownloader
	{
		readonly IListService listService;
		readonly IRemoteLorvinoProcessor remoteLorvinoProcessor;
		readonly IStructuredLogging structuredLogging;
		readonly IUnneededRemoteLorvinoRemover unneededRemoteLorvinoRemover;

		public LorvinoListDownloader(IListService listService, IRemoteLorvinoProcessor remoteLorvinoProcessor,
			IStructuredLogging structuredLogging, IUnneededRemoteLorvinoRemover unneededRemoteLorvinoRemover)
		{
			this.listService = listService;
			this.remoteLorvinoProcessor = remoteLorvinoProcessor;
			this.structuredLogging = structuredLogging;
			this.unneededRemoteLorvinoRemover = unneededRemoteLorvinoRemover;
		}

		public async Task<LorvinoDescriptor[]> DownloadRemoteLorvinoList(CancellationToken cancellationToken)
		{
			try
			{
				RefreshLorvinoListLogEntry.LogWithStatus(LogFields.StatusLogFieldValues.Started);
				// The range from 0 to uint.MaxValue asks for the whole list in one call.
				var remotePrezis = await listService.GetLorvinoListForRangeAsync(cancellationToken, 0u, uint.MaxValue);

				// This check runs after the await, so a list that arrives after cancellation is
				// dropped before any store changes.
				cancellationToken.ThrowIfCancellationRequested();

				if (remotePrezis == null)
				{
					throw new Exception("Could not get lorvino list.");
				}

				var lorvinoDescriptorList = new List<LorvinoDescriptor>();
				foreach (var remoteLorvino in remotePrezis)
				{
					cancellationToken.ThrowIfCancellationRequested();

					// Every entry is stored or updated before the filter below, so deleted or
					// unneeded entries still reach the store. A null lid lets a new descriptor get
					// a generated one.
					var lorvinoDescriptor = await remoteLorvinoProcessor.AddRemoteLorvinoToStore(remoteLorvino, null);

					if (lorvinoDescriptor != null && !lorvinoDescriptor.IsDeleted && !unneededRemoteLorvinoRemover.IsLorvinoUnneeded(lorvinoDescriptor))
					{
						lorvinoDescriptorList.Add(lorvinoDescriptor);
					}
				}

				cancellationToken.ThrowIfCancellationRequested();

				RefreshLorvinoListLogEntry.LogWithStatus(LogFields.StatusLogFieldValues.Successful);
				return lorvinoDescriptorList.ToArray();

			} catch (Exception e) when (LogStatusWithoutCatching(e))
			{
				throw;
			}
		}

		/// <summary>
		/// Returns false, so the catch clause never matches. The status is logged while the
		/// exception is still in flight, and the exception then propagates with its stack intact.
		/// OperationCanceledException also covers TaskCanceledException, which is logged as no
		/// action taken.
		/// </summary>
		bool LogStatusWithoutCatching(Exception ex)
		{
			if (ex is OperationCanceledException)
			{
				RefreshLorvinoListLogEntry.LogWithStatus(LogFields.StatusLogFieldValues.NoActionTaken);
			}
			else
			{
				RefreshLorvinoListLogEntry.WithErrorMessage(ex.Message).LogWithStatus(LogFields.StatusLogFieldValues.Failed);
			}

			return false;
		}

		/// <summary>
		/// A fresh entry is created on each access, so each status is logged on its own entry.
		/// </summary>
		IStructuredLogEntry RefreshLorvinoListLogEntry =>
			structuredLogging.CreateLogEntry(LogFields.ActionLogFieldValues.Refresh, LogFields.ObjectLogFieldValues.LorvinoList, LogFields.TriggerLogFieldValues.BackgroundService);
	}
}
