/*
 * MediaEntity extended with object and resource ids and a media type.
 */
namespace JalleRio.Windows.Common.Models
{
    public class UploadMediaEntity : MediaEntity
    {
        public string ObjectId { get; set; }

        public string ResourceId { get; set; }

        public MediaType MediaType { get; set; }
    }
}
