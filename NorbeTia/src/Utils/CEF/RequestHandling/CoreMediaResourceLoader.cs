/*
 * Serves media bytes to browser requests and falls back to a local style logo file when the base
 * loader finds nothing. SetLorvinoDescriptor builds a map from unified media URL to logo file path
 * for the current UI culture and the descriptor's Lid. LoadIfDownloadedMedia asks the base loader
 * first and consults that map only when the base result is null or empty.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Desktop.Utils.CEF.Interfaces;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Platform;

namespace NorbeTia.Utils.Cef.RequestHandling
{
    public class CoreMediaResourceLoader: MediaResourceLoader
    {
        private readonly NorbeTia.Interfaces.ICoreMediaStore mediaStore;
        private readonly ILocalizationManager localizationManager;
        private readonly IFileManager fileManager;

        /// <summary>
        /// Keyed by MediaEntity.UnifiedUrl, valued by a local file path. It stays null until a
        /// descriptor with a valid Lid is set, and a later null or invalid descriptor leaves the
        /// previous map in place.
        /// </summary>
        private IDictionary<string, string> logoMappings;

        public CoreMediaResourceLoader(IMediaManager mediaManager, IFileManager fileManager, NorbeTia.Interfaces.ICoreMediaStore mediaStore, ILocalizationManager localizationManager, IGeneratedResourceLoader generatedResourceLoader, IConnectionHealthChecker connectionHealthChecker)
            : base(mediaManager, mediaStore, generatedResourceLoader, connectionHealthChecker)
        {
            this.fileManager = fileManager;
            this.mediaStore = mediaStore;
            this.localizationManager = localizationManager;
        }

        public override void SetLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor)
        {
            base.SetLorvinoDescriptor(lorvinoDescriptor);

            // The base descriptor is always updated, but the mappings are reloaded only for a
            // non-null descriptor whose Lid passes IsValid.
            if (lorvinoDescriptor != null && lorvinoDescriptor.Lid.IsValid())
            {
                logoMappings = mediaStore.GetStylesLogosMappings(localizationManager.CurrentUICulture, lorvinoDescriptor.Lid);
            }
        }

        public override async Task<byte[]> LoadIfDownloadedMedia(MediaEntity mediaEntity)
        {
            var mediaContents = await base.LoadIfDownloadedMedia(mediaEntity);
            // An empty array counts as not downloaded, the same as null, so both lead to the logo
            // lookup.
            return !mediaContents.IsNullOrEmpty()
                       ? mediaContents
                       : LoadIfStyleLogo(mediaEntity);
        }

        private byte[] LoadIfStyleLogo(MediaEntity mediaEntity)
        {
            string logoFilePath = null;
            // When no map has been loaded yet, the lookup is skipped and the method returns null
            // rather than reading a file.
            var isKnownLogo = logoMappings != null && logoMappings.TryGetValue(mediaEntity.UnifiedUrl, out logoFilePath);

            return isKnownLogo
                       ? fileManager.ReadAllBytes(logoFilePath)
                       : null;
        }
    }
}
