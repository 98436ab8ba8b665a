using JalleRio.Windows.Core.Models.Platform;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// View model that is shown in a window.
    /// </summary>
    public interface IChildViewModel
    {
        /// <summary>
        /// Id of the window the view model belongs to.
        /// </summary>
        WindowId WindowId { get; }
    }
}
