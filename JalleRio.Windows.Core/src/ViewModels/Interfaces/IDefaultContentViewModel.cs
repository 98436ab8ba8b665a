using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// Represents the default content of the editor.
    /// </summary>
    [InheritedExport]
    public interface IDefaultContentViewModel: IConductorItemViewModel, IDisposable
    {
        /// <summary>
        /// Initializes the view model.
        /// </summary>
        /// <returns>Returns a Task.</returns>
        Task Initialize();
    }
}
