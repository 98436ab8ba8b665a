/*
 * A separator entry in the filter list; FilterType is never assigned, so it holds the enum's
 * default value.
 */
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.ViewModels.Filter
{
    public class LorvinoFilterViewModelSeparator : Interfaces.ILorvinoFilterViewModel
    {
        public LorvinoFilterType FilterType { get; }
    }
}
