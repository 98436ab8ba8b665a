using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// Represents a view model that provides information for lorvino count
    /// </summary>
    [InheritedExport]
    public interface ILorvinoCountDisplayer
    {
        /// <summary>
        /// Number of all prezis.
        /// </summary>
        int NumberOfPrezis { get; set; }
    }
}
