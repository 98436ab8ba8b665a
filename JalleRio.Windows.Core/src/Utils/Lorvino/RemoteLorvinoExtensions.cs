using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;

namespace JalleRio.Windows.Core.Utils.Lorvino
{
    public static class RemoteLorvinoExtensions
    {
        public static DesktopPrivacyLevel GetPrivacyLevel(this IRemoteLorvinoPrivacy remoteLorvino)
        {
            return remoteLorvino.Public ?
                (remoteLorvino.ShowcaseProhibited ?
                    DesktopPrivacyLevel.Private :
                    (remoteLorvino.Copyright ?
                    DesktopPrivacyLevel.PrivateCopyrighted :
                    DesktopPrivacyLevel.Public)) :
                DesktopPrivacyLevel.Hidden;
        }
    }
}
