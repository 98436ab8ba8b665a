/*
 * Configures the inherited editor user-settings storage to use "flashusersettings.json" as its
 * file name. The other collaborators are handed to the base constructor unchanged.
 */
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Core;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Common.Interfaces.IO;

namespace NorbeTia.Utils
{
    public class CoreEditorUserSettingsStorage : EditorUserSettingsStorage
    {
        public CoreEditorUserSettingsStorage(IFileManager fileManager,
            IUserSettingsService userSettingsService,
            ISerializationHelper serializationHelper,
            IUserStoragePathProvider userStoragePathProvider,
            IUserAuthenticator userAuthenticator,
            IUserValidityChecker userValidityChecker)
            : base(fileManager, userSettingsService, serializationHelper, userStoragePathProvider, userAuthenticator)
        {
        }

        /// <summary>
        /// Only the file name is overridden here, and every other part of storage behavior is
        /// inherited from EditorUserSettingsStorage.
        /// </summary>
        public override string UserSettingsFileName
        {
            get { return "flashusersettings.json"; }
        }
    }
}
