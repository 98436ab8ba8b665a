/*
 * Conductor item whose IsSupported is false, so ShowViewModel skips it.
 */
namespace JalleRio.Windows.Core.ViewModels
{
    public sealed class ConductorUnsupportedItem : ScreenBase, Interfaces.IConductorItemViewModel
    {
        public bool IsSupported => false;
    }
}
