/*
 * Turns Windows power mode change events into an observable stream of suspend and resume states.
 * Other modes, such as status changes, are dropped.
 */
using Microsoft.Win32;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using System;
using System.Reactive.Linq;

namespace JalleRio.Windows.Desktop.Utils.Platform
{
	public class SystemEventsProvider : ISystemEventsProvider
	{
		public IObservable<PowerModeStates> PowerModeStream
		{
			get
			{
				// Each read of the property builds a new observable; the event handler is attached
				// when it is subscribed to and detached when that subscription is disposed.
				return Observable.FromEventPattern<PowerModeChangedEventHandler, PowerModeChangedEventArgs>(
					add => SystemEvents.PowerModeChanged += add,
					remove => SystemEvents.PowerModeChanged -= remove)
					.Select(p => p.EventArgs.Mode)
					.Where(p => p == PowerModes.Resume || p == PowerModes.Suspend)
					.Select(p =>
					{
						return p == PowerModes.Suspend
							? PowerModeStates.Suspend
							: PowerModeStates.Resume;
					});
			}
		}
	}
}
