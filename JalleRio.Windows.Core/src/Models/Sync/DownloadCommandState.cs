/*
 * Carries one download command's working data: the Lorvino XML, its Pdom object, the media
 * entities and a temporary folder path, all starting null.
 */
using System.Collections.Generic;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Models.Pdom;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Core.Models.Sync
{
    public class DownloadCommandState
    {
        public LorvinoXml LorvinoXml { get; set; }
        public PdomObject PdomObject { get; set; }
        public IList<MediaEntity> MediaEntities { get; set; }
        public string TemporaryDownloadFolder { get; set; }
    }
}
