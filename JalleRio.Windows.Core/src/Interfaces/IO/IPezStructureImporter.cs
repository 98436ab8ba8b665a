/*
 * Contract for the steps that bring a root folder into the store: loading and converting its XML,
 * updating the descriptor and asset names, saving the XML, moving the folder, and fetching fonts
 * and thumbnails. FinalizeImport needs a conversion result like the one LoadAndConvertLorvinoXml
 * returns, plus the descriptor and the settings.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    public interface IPezStructureImporter
    {
        Task FinalizeImport(
            string rootPath,
            ConvertFromPezCompatibleResult xmlConvertResult,
            LorvinoDescriptor lorvinoDescriptor,
            PezStructureImporterSettings settings);

        /// <summary>
        /// Returns void rather than a Task, so the caller gets no signal of when the font download
        /// finishes.
        /// </summary>
        void DownloadMissingFontsInBackground(string lorvinoXml);

        Task DownloadYoutubeThumbnailsAsync(string lorvinoXml, Lid lid);

        bool MoveFolderToLorvinoStore(string rootPath, LorvinoDescriptor lorvinoDescriptor);

        Task<bool> SaveLorvinoXml(string rootPath, string lorvinoXmlContent, LorvinoDescriptor lorvinoDescriptor);

        ConvertFromPezCompatibleResult LoadAndConvertLorvinoXml(string rootPath);

        LorvinoDescriptor LoadAndUpdateLorvinoDescriptor(string rootPath, ConvertFromPezCompatibleResult xmlConvertResult,
            string title, bool keepHashAndVersion);

        void UpdateAssetsName(string rootPath, ConvertFromPezCompatibleResult xmlConvertResult);
    }
}
