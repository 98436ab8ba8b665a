/*
 * Names the data key used for preview uploads.
 */
namespace JalleRio.Windows.Core.Models
{
    public class LorvinoDataConstants
    {
        public const string PreviewUploadDataKey = "data";
    }
}
