/*
 * Disposable token. CanChangeState reports whether the requested state change is permitted.
 */
using System;

namespace JalleRio.Windows.Common.Interfaces.Threading
{
    public interface IStateChangeToken : IDisposable
    {
        bool CanChangeState { get; }
    }
}
