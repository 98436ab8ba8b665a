/*
 * Choice after a portable export failure: cancel, export as is, or open.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum PortableExportFailureAction
    {
        Cancel,

        ExportAsIs,

        OpenLorvino,
    }
}
