/*
 * Update description taken from the app cast: target version, changelog and download URLs,
 * checksum, and whether the update is Normal or Critical.
 */
using System;

namespace NorbeTia.Models.Update
{
    public enum UpdateType
    {
        Normal,
        Critical
    }

    public class AppCast
    {
        public Version UpdateVersion { get; set; }
        public string ChangelogUrl { get; set; }
        public string DownloadUrl { get; set; }
        public UpdateType UpdateType { get; set; }
        public string CheckSum { get; set; }
    }
}
