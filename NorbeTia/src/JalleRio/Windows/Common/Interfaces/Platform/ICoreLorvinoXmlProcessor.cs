/*
 * Extends the XML processor with operations on presentation XML held as strings. It builds
 * LorvinoXml from base64 with a revision and produces bytes tagged with a revision. It also hashes
 * XML, collects media objects and rewrites their properties by URL, normalizes URLs, derives a
 * logo entity from CSS, and converts XML to and from a pez-compatible form.
 */
using System.Collections.Generic;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Common.Interfaces.Platform
{
    public interface ICoreLorvinoXmlProcessor : ILorvinoXmlProcessor
    {
        LorvinoXml CreateLorvinoXml(string lorvinoXmlAsBase64, uint revision);
        byte[] CreateZuiLorvinoWithRevisionBytes(string lorvinoXmlContent, uint revision);
        string GetLorvinoXmlHash(string lorvinoXmlContent);
        UploadMediaEntity[] CollectMediaObjects(string lorvinoXmlContent);
        string UpdateMediaProperties(string lorvinoXmlContent, IDictionary<string, UploadMediaEntity> updatedMediaEntitiesByUrl);
        string NormalizeUrlsIfNeeded(string lorvinoXmlContent);
        MediaEntity CreateLogoEntity(string cssContent);
        ConvertToPezCompatibleResult ConvertToPezCompatibleXml(string lorvinoXmlContent);
        ConvertFromPezCompatibleResult ConvertFromPezCompatibleXml(string lorvinoXmlContent);
    }
}
