using JalleRio.Windows.Core.Models.Platform;
using System;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// The login screen is one of the conductor items, and IsSupported decides whether it can be
    /// shown.
    /// </summary>
    [InheritedExport]
    public interface ILoginViewModel: IConductorItemViewModel, IDisposable
    {
        /// <summary>
        /// Initiates login using the provided username and password.
        /// </summary>
        /// <returns>Returns a task that waits for the login action.</returns>
        Task Login();

        /// <summary>
        /// Initializes the view model.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Gets or sets the whether the username textbox has focus.
        /// </summary>
        bool IsUserNameFocused { get; set; }

        void NavigateToPricingPage();
    }
}
