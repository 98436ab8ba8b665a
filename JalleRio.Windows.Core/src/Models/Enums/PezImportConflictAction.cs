/*
 * Choice on a Pez import conflict: cancel, open existing, or import new.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum PezImportConflictAction
    {
        Cancel,

        OpenExisting,

        ImportAsNew,
    }
}
