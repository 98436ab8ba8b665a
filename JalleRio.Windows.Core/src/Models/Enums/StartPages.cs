/*
 * Start page shown: login, or join a remote presentation.
 */
namespace JalleRio.Windows.Core.Models.Enums
{
    public enum StartPages
    {
        Login,

        JoinRemotePresentation
    }
}
