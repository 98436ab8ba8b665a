/*
 * Extends the base authenticator so that license state is recomputed from the user account held in
 * preferencesDataStorage. Once the base update runs, IsUserAllowedToRunDesktop and IsProUser are
 * overwritten from the account's effective license information. As a result, the values set here
 * replace any that the base class set.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace NorbeTia.Utils
{
    public class CoreUserAuthenticator : UserAuthenticator
    {
        private readonly IPreferencesDataStorage preferencesDataStorage;

        public CoreUserAuthenticator(IUserService userService,
            IPreferencesDataStorage preferencesDataStorage,
            ILoginLoggingHelper loginLoggingHelper,
            ICsrfTokenProvider csrfTokenProvider,
            ILorvinoStore lorvinoStore,
            IEnvironmentInfoProvider environmentInfoProvider,
            IGlobalCancellationCoordinator globalCancellationCoordinator,
            ITranslationManager translationManager,
            IFolderStore folderStore, 
            IServiceTokenStore serviceTokenStore, 
            IConnectionHealthChecker connectionHealthChecker, 
            ISchedulerHelper schedulerHelper)
            : base(userService, preferencesDataStorage, loginLoggingHelper, csrfTokenProvider,
                lorvinoStore, environmentInfoProvider, globalCancellationCoordinator, translationManager, folderStore, serviceTokenStore, connectionHealthChecker, schedulerHelper)
        {
            this.preferencesDataStorage = preferencesDataStorage;
        }

        /// <summary>
        /// Updates IsUserAllowedToRunDesktop and IsProUser property based on the userAccount object in preferencesDataStorage.
        /// Should be called whenever the preferenceDataStorage object is modified.
        /// </summary>
        public override void UpdateUserAccountLicenseState(bool atStartup)
        {
            // The base update runs first so that the assignments below replace its results.
            base.UpdateUserAccountLicenseState(atStartup);
            // Null-conditional access gives a null license when the storage, the account or the
            // license is missing, and that null is then passed to GetLicenseData.
            LicenseInformation license = preferencesDataStorage?.UserAccount?.EffectiveLicenseInformation;
            Features features = license?.Features;
            // When a features object exists, desktop use needs both IsCoreCreate and an allowed
            // license. Without one, only the license check decides.
            if (features != null)
            {
                IsUserAllowedToRunDesktop = features.IsCoreCreate &&
                                            GetLicenseData(license).IsAllowed;
            }
            else
            {
                IsUserAllowedToRunDesktop = GetLicenseData(license).IsAllowed;
            }
            // Pro means an account exists and its license is not known to be in trial, so a null
            // license counts as pro. For example, IsInTrial true gives false, and an account with
            // no license gives true.
            IsProUser = preferencesDataStorage.UserAccount != null && (license?.IsInTrial != true);
        }
    }
}
