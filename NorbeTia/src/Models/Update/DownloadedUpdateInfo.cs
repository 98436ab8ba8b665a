/*
 * Describes an update whose installer has been downloaded: the installed and new versions, the
 * release notes and updater paths, and the update type.
 */
using System;

namespace NorbeTia.Models.Update
{
    public class DownloadedUpdateInfo
    {
        public Version InstalledVersion { get; set; }

        public Version UpdateVersion { get; set; }

        public string ReleaseNotesPath { get; set; }

        public string UpdaterPath { get; set; }

        public UpdateType UpdateType { get; set; }
    }
}
