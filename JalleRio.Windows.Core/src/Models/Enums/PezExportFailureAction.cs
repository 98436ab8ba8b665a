/*
 * Choice after a Pez export failure: cancel, export as is, or open.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum PezExportFailureAction
    {
        Cancel,

        ExportAsIs,

        OpenLorvino,
    }
}
