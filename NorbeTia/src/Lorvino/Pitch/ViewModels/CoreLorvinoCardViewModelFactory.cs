/*
 * Factory that receives the shared services once through its constructor and builds a new card
 * view model for each descriptor it is given. Most services are passed straight through to each
 * card. Each card also gets its own cancellation coordinator, which reacts to exit or logout, and
 * the upload-blocked preference as it stands at creation.
 */
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Logging;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Interfaces.Sync;
using JalleRio.Windows.Core.ViewModels.Factory;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Common.Factory;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Core.Interfaces.Localization;
using JalleRio.Windows.Core.Utils;
using NorbeTia.ViewModels;

namespace Lorvino.Pitch.ViewModels
{
	public class CoreLorvinoCardViewModelFactory : IObjectFactory<ILorvinoCardViewModel, LorvinoCardViewModelCreationArgs>
	{
		private readonly ILorvinoThumbnailLoader lorvinoThumbnailLoader;
		private readonly IPermissionHandler permissionHandler;
		private readonly IStructuredLogging structuredLogging;
		private readonly ICustomIntervalFormatter customIntervalFormatter;
		private readonly IConnectionHealthChecker connectionHealthChecker;
		private readonly ISyncManager syncManager;
		private readonly IChildWindowStatusMonitor childWindowStatusMonitor;
		private readonly I18n i18n;
		private readonly ILocalizationManager localizationManager;
		private readonly IFolderStore folderStore;
		/// <summary>
		/// Preferences are not passed to cards; they are read only for the upload-blocked flag when
		/// a card is created.
		/// </summary>
		private readonly IPreferencesDataStorage preferencesDataStorage;
		private readonly ISchedulerHelper schedulerHelper;
		/// <summary>
		/// The coordinator factory is asked once per card, so each call to Create requests a
		/// coordinator of its own.
		/// </summary>
		private readonly ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory;
		private readonly IProductCapabilities productCapabilities;

		public CoreLorvinoCardViewModelFactory(
			ILorvinoThumbnailLoader lorvinoThumbnailLoader,
			IPermissionHandler permissionHandler,
			IStructuredLogging structuredLogging,
			ICustomIntervalFormatter customIntervalFormatter,
			IConnectionHealthChecker connectionHealthChecker,
			ISyncManager syncManager,
			IChildWindowStatusMonitor childWindowStatusMonitor,
			I18n i18n,
			ILocalizationManager localizationManager,
			IFolderStore folderStore,
			IPreferencesDataStorage preferencesDataStorage,
			ISchedulerHelper schedulerHelper,
			ILocalCancellationCoordinatorFactory localCancellationCoordinatorFactory,
			IProductCapabilities productCapabilities
			)
		{
			this.lorvinoThumbnailLoader = lorvinoThumbnailLoader;
			this.permissionHandler = permissionHandler;
			this.structuredLogging = structuredLogging;
			this.customIntervalFormatter = customIntervalFormatter;
			this.connectionHealthChecker = connectionHealthChecker;
			this.syncManager = syncManager;
			this.childWindowStatusMonitor = childWindowStatusMonitor;
			this.i18n = i18n;
			this.localizationManager = localizationManager;
			this.folderStore = folderStore;
			this.preferencesDataStorage = preferencesDataStorage;
			this.schedulerHelper = schedulerHelper;
			this.localCancellationCoordinatorFactory = localCancellationCoordinatorFactory;
			this.productCapabilities = productCapabilities;
		}

		public ILorvinoCardViewModel Create(LorvinoCardViewModelCreationArgs args)
		{
			// Each call returns a new instance. IsUploadBlocked is copied at creation, so later
			// preference changes do not reach existing cards through this factory.
			return new CoreLorvinoCardViewModel(args.LorvinoDescriptor, lorvinoThumbnailLoader,
				permissionHandler, structuredLogging, customIntervalFormatter,
				connectionHealthChecker, syncManager, childWindowStatusMonitor, i18n,
				localizationManager, folderStore, schedulerHelper,
				localCancellationCoordinatorFactory.GetLocalCancellationCoordinator(CancellationReason.Exit | CancellationReason.Logout), productCapabilities) {
				IsUploadBlocked = preferencesDataStorage.IsUploadBlocked
			};
		}
	}
}
