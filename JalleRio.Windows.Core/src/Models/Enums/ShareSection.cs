/*
 * Share UI section: none, privacy, share, Collab, or present.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum ShareSection
    {
        None,

        Privacy,

        Share,

        Collab,

        Present
    }
}
