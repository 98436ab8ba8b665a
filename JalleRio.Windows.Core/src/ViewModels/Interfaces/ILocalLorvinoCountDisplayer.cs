using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// Represents a view model that provides information for local lorvino count
    /// </summary>
    [InheritedExport]
    public interface ILocalLorvinoCountDisplayer
    {
        /// <summary>
        /// Number of local prezis.
        /// </summary>
        int LocalLorvinoCount { get; set; }
    }
}
