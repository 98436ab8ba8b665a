/*
 * Disposable token telling its holder whether it may change state.
 */
using System;

namespace JalleRio.Windows.Core.Interfaces.Threading
{
    public interface IStateChangeToken : IDisposable
    {
        bool CanChangeState { get; }
    }
}
