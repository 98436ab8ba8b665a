/*
 * Supplies the text for synced presentations from the translation key "SyncedPrezis".
 */
using JalleRio.Windows.Desktop.Utils.UI;

namespace NorbeTia.Utils.App
{
    public class CoreTranslationManager : TranslationManager
    {
        public override string GetSyncedPrezisText() => GetTranslation("SyncedPrezis");
    }
}
