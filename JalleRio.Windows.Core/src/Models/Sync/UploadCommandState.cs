using System.Collections.Generic;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.Models.Sync
{
    /// <summary>
    /// State for one upload command. Every collection starts null, and UploadedLorvinoVersion is
    /// unsigned, so it cannot be negative.
    /// </summary>
    public class UploadCommandState
    {
        public string LorvinoXml { get; set; }
        public string LorvinoXmlHash { get; set; }
        public uint UploadedLorvinoVersion { get; set; }
        public string MediaLibraryPath { get; set; }
        public UploadMediaEntity[] MediaEntitiesToUpload { get; set; }
        public ISet<string> OnlineMediaIds { get; set; }
        public IDictionary<string, UploadMediaEntity> UploadedMediaEntities { get; set; }
        public bool LorvinoNotExist { get; set; }
        public Oid Oid { get; set; }
        public DesktopPrivacyLevel PrivacyLevel { get; set; }
    }
}
