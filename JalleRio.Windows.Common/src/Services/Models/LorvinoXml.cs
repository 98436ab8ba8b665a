/*
 * Immutable holder that pairs a document's XML with its revision number and hash, all fixed at
 * construction.
 */
using System.Diagnostics.CodeAnalysis;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models
{
    public class LorvinoXml
    {
        public LorvinoXml(string xml, uint revision, string hash)
        {
            Xml = xml;
            Revision = revision;
            Hash = hash;
        }

        public string Xml { get; private set; }
        public uint Revision { get; private set; }
        public string Hash { get; private set; }
    }
}
