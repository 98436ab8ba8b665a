/*
 * Gives file-system paths for font information, fonts, styles and portable templates, where the
 * style paths depend on culture; it has no [InheritedExport].
 */
using System.Globalization;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    public interface IResourceLocator
    {
        string FontInformationFolderPath { get; }
        string FontInformationJsonFilePath { get; }

        string FontsFolderPath { get; }
        string FlashUiFontsFolderPath { get; }

        string GetStylesFolderPath(CultureInfo currentCulture);
        string GetStyleListFilePath(CultureInfo currentCulture);

        string PortableTemplateFolder { get; }
    }
}
