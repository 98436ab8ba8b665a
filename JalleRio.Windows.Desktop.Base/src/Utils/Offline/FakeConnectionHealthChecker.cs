/*
 * Simulates connectivity with a marker file in the temp folder: it reports online while the file
 * is absent and offline once it exists. Start runs a background loop that checks the file every
 * 100 ms. Stop sets the reset event and awaits that loop. Each change of IsOnline is published on
 * StatusChanged.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reactive.Subjects;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Desktop.Utils.Offline
{
	[ExcludeFromCodeCoverage]
	public class FakeConnectionHealthChecker : IConnectionHealthChecker, IPollingTask
	{
		private readonly ISubject<bool> status = new Subject<bool>();

		/// <summary>
		/// Creating this file forces the offline state; deleting it restores the online state.
		/// </summary>
		private static readonly string OfflineFilePath = Path.Combine(Path.GetTempPath(), "offline_F34D2B02-B3F5-4691-94AF-B8D9C252B2AC");

		private Task taskCheck;
		private ManualResetEvent stopRequested;

		public FakeConnectionHealthChecker()
		{
			status = new Subject<bool>();
			stopRequested = new ManualResetEvent(initialState: false);
			// IsOnline starts false, so with no file present this first check flips it to true and
			// publishes true, before anyone can have subscribed.
			CheckOfflineFilePathExistance();
		}

		public bool IsOnline { get; private set; }

		public IObservable<bool> StatusChanged { get { return status; } }

		public int PollingIntervalMilliseconds { get { return 0; } }

		public void Start(int checkIntervalMilliseconds)
		{
			// Calls made while a loop is already running do nothing.
			if (taskCheck == null)
			{
				stopRequested.Reset();
				taskCheck = Task.Run(() => CheckNetworkAvailability());
			}
		}

		public async Task Stop()
		{
			if (taskCheck != null)
			{
				stopRequested.Set();
				await taskCheck;
				taskCheck = null;
			}
		}

		private void CheckNetworkAvailability()
		{
			do
			{
				// WaitOne returns true once Stop sets the event, which ends the loop; otherwise it
				// times out after 100 ms and the file is checked again.
				CheckOfflineFilePathExistance();
			}
			while (!stopRequested.WaitOne(100));
		}

		private void CheckOfflineFilePathExistance()
		{
			var isOnline = !File.Exists(OfflineFilePath);
			if (IsOnline != isOnline)
			{
				IsOnline = isOnline;
				status.OnNext(IsOnline);
			}
		}

		public void UpdateStatus(bool connected)
		{
		}

		public async Task CheckForFirstStatusAsync()
		{
			await Task.Delay(0);
		}
	}
}
