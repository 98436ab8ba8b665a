/*
 * Holds the converted XML and its PezMediaEntity array, fixed by the constructor, plus Oid, Title
 * and Hash, which callers set later.
 */
namespace JalleRio.Windows.Common.Models
{
    public class ConvertFromPezCompatibleResult
    {
        public ConvertFromPezCompatibleResult(string convertedXml, PezMediaEntity[] mediaEntities)
        {
            Xml = convertedXml;
            MediaEntities = mediaEntities;
        }

        public string Xml { get; private set; }

        public PezMediaEntity[] MediaEntities { get; private set; }

        public Oid Oid { get; set; }

        public string Title { get; set; }

        public string Hash { get; set; }
    }
}
