using Caliburn.Micro;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// Represents a conductor item view model that indicates if the screen is supported
    /// </summary>
    public interface IConductorItemViewModel : IScreen
    {
        /// <summary>
        /// Whether the view model is supported.
        /// </summary>
        bool IsSupported { get; }
    }
}
