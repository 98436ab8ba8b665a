/*
 * Logs a machine-triggered event when an editor takes longer than two minutes to finish loading.
 * The constructor subscribes to the window manager's editor-creation stream and looks up each item
 * by its Lid. It then starts a separate watch on that item's loading-completed stream. Dispose
 * ends only the creation subscription, not watches that are already running.
 */
using System;
using System.ComponentModel.Composition;
using System.Reactive;
using System.Reactive.Linq;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Platform;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Desktop.Interfaces;

namespace JalleRio.Windows.Desktop.Utils
{
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class EditorLoadingTimeMonitoring : IEditorLoadingTimeMonitoring
	{
		/// <summary>
		/// Limit measured on the timer scheduler from the moment a watch starts until loading
		/// reports completion.
		/// </summary>
		private static readonly TimeSpan StillAcceptableEditorLoadingTime = TimeSpan.FromMinutes(2.0);

		private readonly ILorvinoWindowManager lorvinoWindowManager;
		private readonly IStructuredLogging structuredLogging;
		private readonly ISchedulerHelper schedulerHelper;
		private readonly IDisposable editorOpenedSubscription;

		public EditorLoadingTimeMonitoring(ILorvinoWindowManager lorvinoWindowManager, ILorvinoStore lorvinoStore, ISchedulerHelper schedulerHelper, IStructuredLogging structuredLogging)
		{
			this.lorvinoWindowManager = lorvinoWindowManager;
			this.structuredLogging = structuredLogging;
			this.schedulerHelper = schedulerHelper;

			editorOpenedSubscription = lorvinoWindowManager.EditorCreationStarted
				.ObserveOn(schedulerHelper.TimerScheduler)
				.Subscribe((Lid lid) =>
				{
					// Ids that the store cannot resolve are ignored, so no watch starts for them.
					var lorvinoDescriptor = lorvinoStore.GetByLidOrOid(lid, null);
					if (lorvinoDescriptor != null)
					{
						ScheduleLoggingIfEditorLoadingTakingTooLong(lorvinoDescriptor);
					}
				});
		}

		/// <summary>
		/// The watch ends quietly if the item's loading stream emits or completes first, or if the
		/// window with that item's id closes first, because TakeUntil completes the sequence and
		/// Timeout no longer fires. Otherwise, when two minutes pass without an element or
		/// completion, the TimeoutException is caught. The event is logged and the error is
		/// replaced by a single Unit, so the bare Subscribe never sees an exception.
		/// </summary>
		public virtual void ScheduleLoggingIfEditorLoadingTakingTooLong(LorvinoDescriptor lorvinoDescriptor)
		{
			var windowClosedStream = lorvinoWindowManager.ChildWindowClosed
				.Where((WindowId windowId) => windowId == WindowId.CreateLorvinoWindowId(lorvinoDescriptor.Lid));

			lorvinoDescriptor.LorvinoState.EditorLoadingCompleted
				.TakeUntil(windowClosedStream)
				.Timeout(StillAcceptableEditorLoadingTime, schedulerHelper.TimerScheduler)
				.ObserveOn(schedulerHelper.TimerScheduler)
				.Catch<Unit, TimeoutException>((TimeoutException _) =>
				{
					LogEditorLoadingTookTooLong();
					return Observable.Return(Unit.Default);
				})
				.Subscribe();
		}

		public virtual void LogEditorLoadingTookTooLong()
		{
			structuredLogging.Log(ActionLogFieldValues.Load, ObjectLogFieldValues.EditorLoadingIsTooLong, TriggerLogFieldValues.Machine);
		}

		public void Dispose()
		{
			editorOpenedSubscription.Dispose();
		}
	}
}
