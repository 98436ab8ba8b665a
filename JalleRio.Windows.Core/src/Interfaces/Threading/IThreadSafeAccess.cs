/*
 * Contract for taking a state change token or disposably blocking state changes.
 */
using System;

namespace JalleRio.Windows.Core.Interfaces.Threading
{
    public interface IThreadSafeAccess
    {
        IStateChangeToken RequestStateChange();

        IDisposable ProhibitStateChange();
    }
}
