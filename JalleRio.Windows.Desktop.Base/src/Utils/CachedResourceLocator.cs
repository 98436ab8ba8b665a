/*
 * Points the resource folder paths of InstalledResourceLocator at a location under the user
 * storage root instead. It reuses the base class's folder-name constants, so only the root differs
 * between the two locators.
 */
using System.IO;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Desktop.Utils
{
    public class CachedResourceLocator : InstalledResourceLocator, ICachedResourceLocator
    {

        public CachedResourceLocator(IUserStoragePathProvider userStoragePathProvider) : base(userStoragePathProvider)
        {
        }

        protected override string GetBaseResourcesFolderPath()
        {
            return Path.Combine(userStoragePathProvider.LorvinoStorageRoot, ResourcesBaseFolderName);
        }

        protected override string GetStylesFolderPath()
        {
            // Built on the overridden base path, so styles resolve to
            // LorvinoStorageRoot/ResourcesBaseFolderName/FlashFolderName/StylesFolderName.
            return Path.Combine(this.GetBaseResourcesFolderPath(), FlashFolderName, StylesFolderName);
        }

        protected override string GetFlashUiFontsFolderPath()
        {
            return Path.Combine(this.GetBaseResourcesFolderPath(), FlashFolderName, FlashUiFontsFolderName);
        }
    }
}
