/*
 * Immutable settings for making a local backup: a nullable downloadable flag, whether to force
 * synchronization, and a privacy level, all fixed by the constructor. A null IsDownloadable is
 * distinct from false.
 */
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.Models.Lorvino
{
    public class MakeLocalBackup
    {
        public bool? IsDownloadable { get; }
        public bool IsForceSynchronization { get; }
        public DesktopPrivacyLevel PrivacyLevel { get; }

        public MakeLocalBackup(bool? isDownloadable, bool isForceSynchronization, DesktopPrivacyLevel privacyLevel)
        {
            IsDownloadable = isDownloadable;
            IsForceSynchronization = isForceSynchronization;
            PrivacyLevel = privacyLevel;
        }
    }
}
