/*
 * Supplies a default title by looking up a fixed translation key each time the title is read.
 */
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Desktop.Utils
{
    public class DefaultLorvinoTitleProvider : IDefaultLorvinoTitleProvider
    {
        private readonly ITranslationManager translationManager;

        public DefaultLorvinoTitleProvider(ITranslationManager translationManager)
        {
            this.translationManager = translationManager;
        }

        /// <summary>
        /// Evaluated on every access, so it reflects the translation manager's current result.
        /// </summary>
        public string Title => translationManager.GetTranslation("UntitledLorvinoText");
    }
}
