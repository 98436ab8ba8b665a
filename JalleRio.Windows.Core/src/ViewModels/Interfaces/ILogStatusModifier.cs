using System;
using System.Reactive;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// Exposes logout requests as a stream, so that subscribers can react without depending on the
    /// view model that raised them.
    /// </summary>
    public interface ILogStatusModifier
    {
        /// <summary>
        /// Streams a value whenever logout is requested.
        /// </summary>
        IObservable<bool> LogoutRequested { get; }
    }
}
