/*
 * Splits the background data refresh into a step that needs no sign-in and one that does. The
 * first only downloads fonts missing from the stored font information; the second only downloads
 * missing styles through the style updater injected here.
 */
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.Desktop.Interfaces;

namespace NorbeTia.Utils.App
{
    public class CoreApplicationDataUpdater : ApplicationDataUpdater
    {
        private readonly IStyleUpdater styleUpdater;

        public CoreApplicationDataUpdater(IPreferencesDataStorage preferencesDataStorage, IFontUpdater fontUpdater, IStyleUpdater styleUpdater)
        : base(preferencesDataStorage, fontUpdater)
        {
            this.styleUpdater = styleUpdater;
        }

        /// <summary>
        /// Fonts listed in the stored font information need no signed-in user.
        /// </summary>
        public override async Task UpdateDataAsync()
        {
            await fontUpdater.DownloadMissingFontsFromFontInformationAsync();
        }

        public override async Task UpdateDataThatRequiresAuthenticationAsync()
        {
			// Styles are fetched only in the authenticated step, and no base method is called
			// here, so this override alone decides what runs after sign-in.
			await styleUpdater.DownloadMissingStylesAsync();
        }
    }
}
