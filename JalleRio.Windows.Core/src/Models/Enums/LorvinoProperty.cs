/*
 * Lorvino properties that can be named individually, such as title, thumbnail, privacy or edit
 * rights.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum LorvinoProperty
    {
        Title,

        Thumbnail,

        IsDownloadable,

        IsDownloaded,

        ModificationTime,

        Privacy,

        IsTemplateChooserVisible,

        CanEdit,

        CanComment
    }
}
