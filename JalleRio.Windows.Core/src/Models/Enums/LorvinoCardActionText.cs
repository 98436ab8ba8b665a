/*
 * Card action text: none, or ongoing and finished download, export and import.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum LorvinoCardActionText
    {
        None,

        Downloading,

        Downloaded,

        Exporting,

        Exported,

        Importing,

        Imported,
    }
}
