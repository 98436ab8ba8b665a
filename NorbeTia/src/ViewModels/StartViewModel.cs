/*
 * Conducts the start screen between the login page and the join-presentation page, opening on the
 * login page.
 */
using System;
using System.Collections.Generic;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using NorbeTia.ViewModels.Interfaces;

namespace NorbeTia.ViewModels
{
    public class StartViewModel : ConductorOneActivateBase<StartPages>, IStartViewModel, IDisposable
    {
        private readonly ILoginViewModel loginViewModel;
        private readonly IJoinPresentationViewModel joinPresentationViewModel;
        private readonly System.Collections.Generic.Dictionary<JalleRio.Windows.Core.Models.Enums.StartPages, JalleRio.Windows.Core.ViewModels.Interfaces.IConductorItemViewModel> viewModels;

        public StartViewModel(ILoginViewModel loginViewModel, IJoinPresentationViewModel joinPresentationViewModel)
        {
            this.loginViewModel = loginViewModel;
            this.joinPresentationViewModel = joinPresentationViewModel;
            // The login page is initialized once here, before it is registered or shown.
            loginViewModel.Initialize();

            // GetViewModels returns this map, so it is filled before the first ShowViewModel call
            // below.
            viewModels = new Dictionary<StartPages, IConductorItemViewModel>
            {
                { StartPages.Login, loginViewModel },
                { StartPages.JoinRemotePresentation, joinPresentationViewModel }
            };

            // On the start screen, the join page shows its extra links.
            joinPresentationViewModel.IsDisplayingAdditionalLinks = true;
            ShowViewModel(StartPages.Login);
        }

        public void Dispose()
        {
            // Only the login page is disposed; the join page is left as it is.
            loginViewModel.Dispose();
        }

        public void NavigateToPricingPage()
        {
            // Forwarded to the login page.
            loginViewModel.NavigateToPricingPage();
        }

        protected override IDictionary<StartPages, IConductorItemViewModel> GetViewModels()
        {
            return viewModels;
        }
    }
}
