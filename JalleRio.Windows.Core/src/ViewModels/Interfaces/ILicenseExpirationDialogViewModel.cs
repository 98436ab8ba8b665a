using System.Threading.Tasks;
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// ViewModel for license expiration dialog
    /// </summary>
    [InheritedExport]
    public interface ILicenseExpirationDialogViewModel
    {
        /// <summary>
        /// Email to display
        /// </summary>
        string Email { get; set; }

        /// <summary>
        /// User id of the logged user
        /// </summary>
        UserId UserId { get; set; }

        /// <summary>
        /// Whether there is another license that is not about to expire.
        /// </summary>
        bool HasOnlyOtherLicense { get; set; }

        /// <summary>
        /// Shows the dialog
        /// </summary>
        /// <returns>Task that completes when the dialog is to be closed.</returns>
        Task ShowDialogAsync();
    }
}
