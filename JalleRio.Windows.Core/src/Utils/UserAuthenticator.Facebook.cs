/*
 * Signs a user in with a Facebook access token and reports any failure on the authentication
 * result stream. A successful session is handed to the shared post-login step,
 * AfterLoginWithCredentials. The constructor overload stores a translation manager, which supplies
 * the localized message for one specific error code. The class also exposes a pro-user flag that
 * only it and its subclasses can set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Utils;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Utils.Threading;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace JalleRio.Windows.Core.Utils
{
    /// <summary>
    /// Facebook sign-in, the pro flag, and the constructor that takes the translation manager.
    /// </summary>
    public abstract partial class UserAuthenticator
    {
        protected readonly ITranslationManager translationManager;

        /// <summary>
        /// Chains to another constructor and passes it a new SingleExecutor, so each instance built
        /// this way gets its own executor. The translation manager is assigned after that chained
        /// constructor has run.
        /// </summary>
        public UserAuthenticator(
            IUserService userService,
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
            : this(userService, preferencesDataStorage, loginLoggingHelper, csrfTokenProvider, lorvinoStore, environmentInfoProvider,
                globalCancellationCoordinator, folderStore, serviceTokenStore, connectionHealthChecker, schedulerHelper, new SingleExecutor())
        {
            this.translationManager = translationManager;
        }

        /// <summary>
        /// Anyone can read this flag, but only this class or a derived one can set it; the Facebook
        /// login path leaves it unchanged.
        /// </summary>
        public bool IsProUser { get; protected set; }

        /// <summary>
        /// A null or unsuccessful result publishes AuthenticationFailed, tagged as Facebook
        /// authentication, and returns early. Only a successful result reaches
        /// AfterLoginWithCredentials, and the version value is passed through unchanged.
        /// </summary>
        public async Task LoginWithFacebookAccessTokenAsync(
            string facebookAccessToken,
            string version)
        {
            var result = await this.userService.LoginWithFacebookAsync(facebookAccessToken, version);
            // A null response counts as a failure but carries no user-facing message.
            if (result == null)
            {
                this.authenticationResultStream.OnNext(new AuthenticationResult(AuthenticationEvent.AuthenticationFailed, AuthTypeLogFieldValues.FacebookAuthentication));
                return;
            }

            if (!result.Success)
            {
                var errorResult = new AuthenticationResult(AuthenticationEvent.AuthenticationFailed, AuthTypeLogFieldValues.FacebookAuthentication);
                // The comparison is exact string equality, so only "1001" gets a translated
                // message; any other code is published with no message set.
                if (result.ErrorCode == "1001")
                {
                    errorResult.UserFriendlyErrorMessage = this.translationManager.GetTranslation("FacebookUserAssociationErrorErrorMessage").ToStaticI18nString();
                }

                this.authenticationResultStream.OnNext(errorResult);
                return;
            }

            // This method publishes no success event itself; the session data goes straight to the
            // shared post-login handling.
            await AfterLoginWithCredentials(result.ValidLoggedInSessionData, AuthTypeLogFieldValues.FacebookAuthentication);
        }
    }
}
