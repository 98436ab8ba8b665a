/*
 * Maps a MediaEntity to a PezMediaEntity by copying FileName into NewFileName and copying Url;
 * both original-name fields stay null, and null input returns null.
 */
namespace JalleRio.Windows.Common.Models
{
    public static class PezMediaEntityExtensions
    {
        public static PezMediaEntity ToPezMediaEntity(this MediaEntity mediaEntity)
        {
            if (mediaEntity == null)
                return null;

            return new PezMediaEntity
            {
                NewFileName = mediaEntity.FileName,
                Url = mediaEntity.Url
            };
        }
    }
}
