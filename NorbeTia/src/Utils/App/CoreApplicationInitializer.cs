/*
 * Adds a migration step to user initialization. InitializeUser runs the base initialization, then
 * calls Migrate on the migration manager, but only when IsValidUser is true, and returns the base
 * result unchanged. Migration therefore cannot change whether a user counts as valid. The class
 * also fixes the log category string to one constant.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Common.Interfaces.Platform;
using NorbeTia.Interfaces.Migration;
using System.Threading.Tasks;

namespace NorbeTia.Utils.App
{
	public class CoreApplicationInitializer : ApplicationInitializer
	{
		private readonly ILorvinoMigrationManager lorvinoMigrationManager;

		public CoreApplicationInitializer(IConnectionHealthChecker connectionHealthChecker, IPreferencesDataStorage preferencesDataStorage, IHsLoggerHandler hsLoggerHandler, IEnvironmentInfoProvider environmentInfoProvider, ICefRuntime cefRuntime, IEmbeddedResourceManager embeddedResourceManager, ILoggingManager loggingManager, ILogger logger, IDeviceIdProvider deviceIdProvider, IUserAuthenticator userAuthenticator, IUserStoragePathProvider userStoragePathProvider, ILocalizationManager localizationManager, IApplicationDataUpdater applicationDataUpdater, ILorvinoMigrationManager lorvinoMigrationManager, IConnectionHealthCheckerManager connectionHealthCheckerManager, ISchedulerHelper schedulerHelper, IStructuredLogging structuredLogging)
			: base(connectionHealthChecker, preferencesDataStorage, hsLoggerHandler, environmentInfoProvider, cefRuntime, embeddedResourceManager, loggingManager, logger, deviceIdProvider, userAuthenticator, userStoragePathProvider, localizationManager, applicationDataUpdater, connectionHealthCheckerManager, schedulerHelper, structuredLogging)
		{
			this.lorvinoMigrationManager = lorvinoMigrationManager;
		}

		/// <summary>
		/// Constant value, so every instance reports the same category.
		/// </summary>
		public override string LogCategory
		{
			get { return "desktop_client_structured"; }
		}

		public override async Task<bool> InitializeUser()
        {
            // The migration step is awaited after this call and before returning, so a caller sees
            // it finished once InitializeUser completes.
            var isValidUser = await base.InitializeUser();

            // Runs even when isValidUser is false, because the check happens inside
            // MigrateValidUser against the IsValidUser property, not against this local result.
            await MigrateValidUser();
            // If Migrate throws, the exception propagates and this result is never returned.
            return isValidUser;
        }

        /// <summary>
        /// Virtual so that a subclass can replace the migration step; when IsValidUser is false it
        /// completes without calling Migrate.
        /// </summary>
        public virtual async Task MigrateValidUser()
        {
            if (IsValidUser)
                await lorvinoMigrationManager.Migrate();
        }
    }
}
