/*
 * Loads XmlDocument content from strings or streams through a reader that ignores DTDs and
 * resolves no external resources. A retry path blanks out characters that XML does not allow.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace JalleRio.Windows.Desktop.Utils
{
    public static class XmlDocumentExtensions
    {
        private const char ZeroWidthSpace = '\u200B';

        /// <summary>
        /// Parses the content once as given. Only on XmlException are invalid characters swapped
        /// for zero-width spaces and the content parsed again, and a second failure propagates.
        /// IsXmlChar rejects surrogate halves, so characters outside the Basic Multilingual Plane
        /// are replaced too, one space per half.
        /// </summary>
        public static void LoadNormalizedXmlContent(this XmlDocument xmlDocument, string xmlContent)
        {
            try
            {
                xmlDocument.LoadXmlContent(xmlContent);
            }
            catch (XmlException)
            {
                // replace xml invalid characters (ie.: '\x0', see https://en.wikipedia.org/wiki/Valid_characters_in_XML) with whitespace.
                var sb = new StringBuilder();
                for (var i = 0; i < xmlContent.Length; i++)
                {
                    var ch = xmlContent[i];
                    sb.Append(XmlConvert.IsXmlChar(ch) ? ch : ZeroWidthSpace);
                }

                xmlDocument.LoadXmlContent(sb.ToString());
            }
        }

        public static void LoadXmlStream(this XmlDocument xmlDocument, Stream xmlStream)
        {
            var xmlReaderSettings = new XmlReaderSettings
            {
                XmlResolver = null,
                DtdProcessing = DtdProcessing.Ignore //Fortify Remediation - CWE ID 611
            };
            // Disposing the StreamReader also closes the caller's stream.
            using (var streamReader = new StreamReader(xmlStream))
            {
                using (var xmlReader = XmlReader.Create(streamReader, xmlReaderSettings))
                {
                    xmlDocument.Load(xmlReader);
                }
            }
        }

        public static void LoadXmlContent(this XmlDocument xmlDocument, string xmlContent)
        {
            var xmlReaderSettings = new XmlReaderSettings
            {
                XmlResolver = null,
                DtdProcessing = DtdProcessing.Ignore //Fortify Remediation - CWE ID 611
            };
            using (var stringReader = new StringReader(xmlContent))
            {
                using (var xmlReader = XmlReader.Create(stringReader, xmlReaderSettings))
                {
                    xmlDocument.Load(xmlReader);
                }
            }
        }
    }
}
