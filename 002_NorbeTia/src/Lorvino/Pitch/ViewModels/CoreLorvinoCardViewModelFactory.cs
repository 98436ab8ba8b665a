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
using NorbeTia.ViewModels;

namespace Lorvino.Pitch.ViewModels
{
	/// <summary>
	/// Builds home-screen presentation cards, injecting shared services into each one.
	/// </summary>
	public class CoreLorvinoCardViewModelFactory : IObjectFactory<ILorvinoCardViewModel, LorvinoCardViewModelCreationArgs>
	{
		private readonly ILorvinoThumbnailLoader lorvinoThumbnailLoader;
		private readonly IPermissionHandler permissionHandler;
		private readonly IHomeScreenLoggingHelper homeScreenLoggingHelper;
		private readonly ICustomIntervalFormatter customIntervalFormatter;
		private readonly IConnectionHealthChecker connectionHealthChecker;
		private readonly ISyncManager syncManager;
		private readonly IEditorStatusMonitor editorStatusMonitor;
		private readonly ITranslationManager translationManager;
		private readonly ILocalizationManager localizationManager;
		private readonly IFolderStore folderStore;
		private readonly IPreferencesDataStorage preferencesDataStorage;
		private readonly ISchedulerHelper schedulerHelper;

		public CoreLorvinoCardViewModelFactory(
			ILorvinoThumbnailLoader lorvinoThumbnailLoader,
			IPermissionHandler permissionHandler,
			IHomeScreenLoggingHelper homeScreenLoggingHelper,
			ICustomIntervalFormatter customIntervalFormatter,
			IConnectionHealthChecker connectionHealthChecker,
			ISyncManager syncManager,
			IEditorStatusMonitor editorStatusMonitor,
			ITranslationManager translationManager,
			ILocalizationManager localizationManager,
			IFolderStore folderStore,
			IPreferencesDataStorage preferencesDataStorage,
			ISchedulerHelper schedulerHelper
			)
		{
			this.lorvinoThumbnailLoader = lorvinoThumbnailLoader;
			this.permissionHandler = permissionHandler;
			this.homeScreenLoggingHelper = homeScreenLoggingHelper;
			this.customIntervalFormatter = customIntervalFormatter;
			this.connectionHealthChecker = connectionHealthChecker;
			this.syncManager = syncManager;
			this.editorStatusMonitor = editorStatusMonitor;
			this.translationManager = translationManager;
			this.localizationManager = localizationManager;
			this.folderStore = folderStore;
			this.preferencesDataStorage = preferencesDataStorage;
			this.schedulerHelper = schedulerHelper;
		}

		public ILorvinoCardViewModel Create(LorvinoCardViewModelCreationArgs args)
		{
			// IsUploadBlocked is read when each card is created, so a later preference change does
			// not reach cards that already exist.
			return new CoreLorvinoCardViewModel(args.LorvinoDescriptor, lorvinoThumbnailLoader,
				permissionHandler, homeScreenLoggingHelper, customIntervalFormatter,
				connectionHealthChecker, syncManager, editorStatusMonitor, translationManager,
				localizationManager, folderStore, schedulerHelper) {
				IsUploadBlocked = preferencesDataStorage.IsUploadBlocked
			};
		}
	}
}
