/*
 * Both methods copy media entities into new UploadMediaEntity objects and return null for null
 * input.
 */
namespace JalleRio.Windows.Common.Models
{
    public static class UploadMediaEntityExtensions
    {
        /// <summary>
        /// Copies only FileName, UnifiedUrl, Url and MediaState; Required stays false, and
        /// ObjectId, ResourceId and MediaType keep their defaults, so callers must set these
        /// afterwards if they need them.
        /// </summary>
        public static UploadMediaEntity ToUploadMediaEntity(this MediaEntity mediaEntity)
        {
            if (mediaEntity == null)
                return null;

            return new UploadMediaEntity
            {
                FileName = mediaEntity.FileName,
                UnifiedUrl = mediaEntity.UnifiedUrl,
                Url = mediaEntity.Url,
                MediaState = mediaEntity.MediaState
            };
        }

        /// <summary>
        /// Copies every property, including Required, ObjectId, ResourceId and MediaType, into a
        /// new instance, so setting properties on the clone leaves the source unchanged.
        /// </summary>
        public static UploadMediaEntity Clone(this UploadMediaEntity uploadMediaEntity)
        {
            if (uploadMediaEntity == null)
                return null;

            return new UploadMediaEntity
            {
                FileName = uploadMediaEntity.FileName,
                MediaState = uploadMediaEntity.MediaState,
                MediaType = uploadMediaEntity.MediaType,
                ObjectId = uploadMediaEntity.ObjectId,
                Required = uploadMediaEntity.Required,
                ResourceId = uploadMediaEntity.ResourceId,
                UnifiedUrl = uploadMediaEntity.UnifiedUrl,
                Url = uploadMediaEntity.Url,
            };
        }
    }
}
