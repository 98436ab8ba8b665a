/*
 * Exposes one settable selection flag shared by selectable view models.
 */
namespace JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus
{
    public interface ISelectableViewModel
    {
        bool IsSelected { get; set; }
    }
}
