/*
 * Exposes the read-only type of a single filter to list consumers.
 */
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    public interface ILorvinoFilterViewModel
    {
        LorvinoFilterType FilterType { get; }
    }
}
