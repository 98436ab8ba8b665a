/*
 * Builds a one-shot signal that Lorvino creation has finished. It emits a single Unit and
 * completes once the template chooser has been seen hidden and no save is needed, or once the
 * editor window closes, whichever happens first.
 */
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels;
using System;
using System.Reactive;
using System.Reactive.Linq;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    public class LorvinoCreationFinishedStream : ILorvinoCreationFinishedStream
    {
        public IObservable<Unit> GetCreationFinishedStream(LorvinoDescriptor lorvinoDescriptor)
        {
            var templateChooserBecameInvisible = lorvinoDescriptor
                .OnPropertyChanges(x => x.IsTemplateChooserVisible)
                .Where(isTemplateChooserVisible => !isTemplateChooserVisible)
                .Take(1);
            var saveIsFinished = lorvinoDescriptor.LorvinoState.SaveNeededStream
                .Where(saveNeeded => !saveNeeded)
                .Take(1);

            // CombineLatest fires once both one-value conditions have emitted, in either order.
            var allNecessaryConditionsAreMet = Observable
                .CombineLatest(templateChooserBecameInvisible, saveIsFinished, (_, __) => Unit.Default)
                .Take(1);

            var lorvinoWindowClosed = lorvinoDescriptor.LorvinoState.EditorWindowClosed.Take(1);

            // Take(1) completes at whichever signal comes first and unsubscribes from the other.
            return Observable.Merge(allNecessaryConditionsAreMet, lorvinoWindowClosed).Take(1);
        }
    }
}
