/*
 * Resolves a view model of type T from an id; TId must derive from IdBase.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus
{
    [InheritedExport]
    public interface ILorvinoStatusViewModelGetter<T, TId> where TId : IdBase
    {
        T GetViewModel(TId id);
    }
}
