/*
 * Plain media record with a URL, two original file-name fields and a new file name.
 */
using Newtonsoft.Json;

namespace JalleRio.Windows.Common.Models
{
    public class PezMediaEntity
    {
        public string Url { get; set; }

        public string OriginalFileName { get; set; }

        public string OriginalFileNameAlternate { get; set; }

        public string NewFileName { get; set; }
    }
}
