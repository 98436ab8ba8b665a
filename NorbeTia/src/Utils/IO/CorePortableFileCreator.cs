/*
 * Builds the step list for creating a portable archive of a presentation, each step paired with a
 * progress target. The first step reads the stored XML for the presentation named in
 * State.CreationArgs and runs it through the conversion service. The result is kept in
 * State.ConvertedLorvinoXml. A null or failed conversion stops creation with ConvertXmlFailed, and
 * any PDF asset is refused with AssetNotFoundInRepo.
 */
using System;
using System.Collections.Generic;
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

        /// <summary>
        /// Used only to read the presentation's stored XML in the conversion step.
        /// </summary>
        private readonly ILorvinoStore lorvinoStore;
        /// <summary>
        /// Used only by the conversion step.
        /// </summary>
        private readonly IPdomServiceProvider pdomServiceProvider;

        /// <summary>
        /// The base receives portableUtility last, after environmentInfoProvider, not in this
        /// constructor's parameter order.
        /// </summary>
        public CorePortableFileCreator(ILocalResourceManager localResourceManager, IFileManager fileManager,
            ISevenZipManager sevenZipManager, ILorvinoStore lorvinoStore, IMediaManager mediaManager,
            IMediaStore mediaStore, ISerializationHelper serializationHelper,
            IUserStoragePathProvider userStoragePathProvider, IThumbnailExtractor thumbnailExtractor,
            IPortableUtility portableUtility, IFontHelper fontHelper, IEnvironmentInfoProvider environmentInfoProvider, IPdomServiceProvider pdomServiceProvider)
            : base(localResourceManager, fileManager, sevenZipManager, mediaManager, mediaStore, serializationHelper, userStoragePathProvider, thumbnailExtractor, fontHelper, environmentInfoProvider, portableUtility)
        {
            this.lorvinoStore = lorvinoStore;
            this.pdomServiceProvider = pdomServiceProvider;
        }

        /// <summary>
        /// The stored XML is converted for the player first; the steps of the base follow.
        /// </summary>
        public override List<(double progressTarget, Func<IObserver<double>, Task> creationStep)> GetPortableCreationSteps()
        {
            // Steps are listed in run order. The XML and JSON steps share ConvertXmlProgressValue
            // as their target, and assets end at 0.9 before the archive step reaches 1.
            return new List<(double progressTarget, Func<IObserver<double>, Task> creationStep)>
            {
                (PreProcessingStepProgressValue, ConvertLorvinoXmlAsync),
                (ConvertXmlProgressValue, AddLorvinoXmlAsync),
                (ConvertXmlProgressValue, AddLorvinoJsonAsync),
                (0.9, AddAssetsAsync),
                (1, CreateArchiveAsync)
            };
        }

        public virtual async Task ConvertLorvinoXmlAsync(IObserver<double> progress)
        {
            // The Lid comes from State.CreationArgs, so the creation arguments must be set before
            // this step runs.
            var lorvinoXml = await lorvinoStore.GetLorvinoXmlContent(State.CreationArgs.LorvinoDescriptor.Lid);
            var converted = await pdomServiceProvider.ConvertXmlAsync(lorvinoXml);
            // A null result and a result flagged with a conversion error are both treated as
            // failure, and State.ConvertedLorvinoXml is then left unchanged.
            if (converted == null || converted.IsPdomConversionError)
            {
                throw new PortableFileCreationException(PortableCreationResultKind.ConvertXmlFailed, "The presentation's xml could not be converted.");
            }

            State.ConvertedLorvinoXml = converted.Xml;
        }

        public override string ProductName => CorePortableProductName;

        /// <summary>
        /// Only onlineAssetUrl is used, carried in the exception; the page numbers, folder and
        /// progress are never read.
        /// </summary>
        public virtual Task CopyPdfAsset(Lid lid, string onlineAssetUrl, System.Collections.Generic.List<int> pageNumbers,
            string lorvinoDataFolder, IObserver<double> progress)
        {
            // Any PDF asset makes portable creation fail with MissingMedia for that asset's URL.
            throw new PortableFileCreationException(PortableCreationResultKind.AssetNotFoundInRepo, onlineAssetUrl);
        }
    }
}
