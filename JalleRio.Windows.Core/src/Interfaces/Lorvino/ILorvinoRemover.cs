/*
 * Deletes the Lorvino behind a card view model, with or without a confirmation step; both calls
 * return awaitable tasks.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface ILorvinoRemover : ILoggingFunctionality
    {
        Task DeleteLorvinoWithConfirmationAsync(ILorvinoCardViewModel lorvinoCardViewModel);

        Task DeleteLorvinoAsync(ILorvinoCardViewModel lorvinoCardViewModel);
    }
}
