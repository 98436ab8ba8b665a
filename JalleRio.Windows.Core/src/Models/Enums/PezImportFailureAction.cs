/*
 * Choice after a Pez import failure: cancel, or import as is.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum PezImportFailureAction
    {
        Cancel,

        ImportAsIs,
    }
}
