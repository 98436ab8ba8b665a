/*
 * Exposes system power-mode changes, resume or suspend, as an observable stream.
 */
using System;
using JalleRio.Windows.Common.Core.Models;

namespace JalleRio.Windows.Common.Core.Interfaces
{
	public interface ISystemEventsProvider
	{
		/// <summary>
		/// Each pushed value is one of the two states in PowerModeStates.
		/// </summary>
		IObservable<PowerModeStates> PowerModeStream { get; }
	}
}
