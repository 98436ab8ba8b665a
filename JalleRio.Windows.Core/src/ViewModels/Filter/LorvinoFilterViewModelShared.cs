/*
 * Marks the shared-with-me entry in the filter list and carries only its fixed filter type.
 */
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Core.ViewModels.Interfaces;

namespace JalleRio.Windows.Core.ViewModels.Filter
{
    public class LorvinoFilterViewModelShared : ILorvinoFilterViewModel
    {
        public LorvinoFilterType FilterType { get; } = LorvinoFilterType.SharedWithMe;
    }
}
