/*
 * A filter entry that always reports OwnedByMe; unlike the other two filter entries it does not
 * derive from ViewModelBase.
 */
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.ViewModels.Filter
{
    public class LorvinoFilterViewModelOwned : Interfaces.ILorvinoFilterViewModel
    {
        public LorvinoFilterType FilterType { get; } = LorvinoFilterType.OwnedByMe;
    }
}
