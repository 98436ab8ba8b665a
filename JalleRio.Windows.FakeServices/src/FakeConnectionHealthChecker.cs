/*
 * Simulates network status from a marker file in the temp folder: the app counts as offline while
 * the file exists. Start launches a background loop that polls the file every 100 ms and pushes
 * each change to StatusChanged. Stop sets the reset event, awaits the loop and clears it, so Start
 * can run again.
 */
using System;
using System.IO;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Interfaces.Threading;

namespace JalleRio.Windows.FakeServices
{
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class FakeConnectionHealthChecker : IConnectionHealthChecker, IPollingTask
	{
		public static readonly string OfflineFilePath = Path.Combine(Path.GetTempPath(), "offline_F34D2B02-B3F5-4691-94AF-B8D9C252B2AC");

		private Task taskCheck;
		private ManualResetEvent stopRequested;
		private readonly ISubject<bool> status = new Subject<bool>();

		public FakeConnectionHealthChecker()
		{
			status = new Subject<bool>();
			stopRequested = new ManualResetEvent(false);
			// IsOnline starts false, so when there is no marker file this call already emits true,
			// before anything can have subscribed.
			CheckOfflineFilePathExistance(false);
		}

		public bool IsOnline { get; private set; }

		public IObservable<bool> StatusChanged => status;

		public int PollingIntervalMilliseconds => 0;

		public void Start(int checkIntervalMilliseconds)
		{
			if (taskCheck == null)
			{
				stopRequested.Reset();
				// The interval argument is ignored; the loop's 100 ms wait sets the period.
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
				CheckOfflineFilePathExistance();
			}
			while (!stopRequested.WaitOne(100));
		}

		private void CheckOfflineFilePathExistance(bool force = false)
		{
			var online = !File.Exists(OfflineFilePath);
			if (force || IsOnline != online)
			{
				IsOnline = online;
				status.OnNext(IsOnline);
			}
		}

		public void UpdateStatus(bool connected)
		{}

		public async Task CheckForFirstStatusAsync()
		{
			CheckOfflineFilePathExistance(true);
			await Task.Delay(0);
		}
	}
}
