/*
 * Pairs converted XML with the UploadMediaEntity array it uses; both are set once in the
 * constructor.
 */
namespace JalleRio.Windows.Common.Models
{
    public class ConvertToPezCompatibleResult
    {
        public ConvertToPezCompatibleResult(string convertedXml, UploadMediaEntity[] mediaEntities)
        {
            Xml = convertedXml;
            MediaEntities = mediaEntities;
        }

        public string Xml { get; private set; }

        public UploadMediaEntity[] MediaEntities { get; private set; }
    }
}
