/*
 * Extends IRenamable with a settable title and a flag for editing it.
 */
using JalleRio.Windows.Core.Interfaces;

namespace JalleRio.Windows.Core.ViewModels.Interfaces.LorvinoStatus
{
    public interface IRenamableViewModel : IRenamable
    {
        string Title { get; set; }
        bool IsTitleEdit { get; set; }
    }
}
