/*
 * Contract that maps a LorvinoDescriptor to an observable signalling, with a Unit, that its
 * creation finished.
 */
using JalleRio.Windows.Core.Models.Lorvino;
using System;
using System.Reactive;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    public interface ILorvinoCreationFinishedStream
    {
        IObservable<Unit> GetCreationFinishedStream(LorvinoDescriptor lorvinoDescriptor);
    }
}
