using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Desktop.Utils.IO;
using JalleRio.Windows.Common.Interfaces.IO;

namespace NorbeTia.Utils.IO
{
    /// <summary>
    /// Portable file creator for this product; it cannot bring PDF assets into the archive.
    /// </summary>
    public class CorePortableFileCreator : PortableFileCreator
    {
        private const string CorePortableProductName = "NorbeTia Windows";

        public CorePortableFileCreator(ILocalResourceManager localResourceManager, IFileManager fileManager,
            ISevenZipManager sevenZipManager, ILorvinoStore lorvinoStore, IMediaManager mediaManager,
            IMediaStore mediaStore, ISerializationHelper serializationHelper,
            IUserStoragePathProvider userStoragePathProvider, IThumbnailExtractor thumbnailExtractor,
            IConnectionHealthChecker connectionHealthChecker, IFontHelper fontHelper, IEnvironmentInfoProvider environmentInfoProvider, IPdomServiceProvider pdomServiceProvider)
            : base(localResourceManager, fileManager, sevenZipManager, lorvinoStore, mediaManager, mediaStore, serializationHelper, userStoragePathProvider, thumbnailExtractor, connectionHealthChecker, fontHelper, environmentInfoProvider, pdomServiceProvider)
        {
        }

        public override string ProductName => CorePortableProductName;

        public override Task CopyPdfAsset(Lid lid, string onlineAssetUrl, System.Collections.Generic.List<int> pageNumbers,
            string lorvinoDataFolder, Stepper stepper)
        {
            // Any PDF asset makes portable creation fail with MissingMedia for that asset's URL.
            throw new PortableFileCreationException(PortableCreationResultKind.MissingMedia, onlineAssetUrl);
        }
    }
}
