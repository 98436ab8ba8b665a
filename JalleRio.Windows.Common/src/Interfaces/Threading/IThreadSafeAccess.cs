/*
 * MEF-exported contract that hands out a token requesting a state change, or a disposable that
 * prohibits state changes.
 */
using System;
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Common.Interfaces.Threading
{
    [InheritedExport]
    public interface IThreadSafeAccess
    {
        IStateChangeToken RequestStateChange();
        IDisposable ProhibitStateChange();
    }
}
