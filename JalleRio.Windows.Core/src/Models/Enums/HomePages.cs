/*
 * Home screen pages: lorvino list, settings, or join remote presentation.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum HomePages
    {
        LorvinoList,

        Settings,

        JoinRemotePresentation
    }
}
