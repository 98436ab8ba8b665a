/*
 * Parses an XML string into a PdomObject, using an engine object that the caller supplies.
 */
using System.Collections.Generic;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Models.Pdom;

namespace JalleRio.Windows.PdomIntegration.Interfaces
{
    public interface ILorvinoParser
	{
        PdomObject Parse(object jsEngine, string xml);

        /// <summary>
        /// Applies uploaded media, keyed by string, to the XML and returns the updated result.
        /// </summary>
        UpdatedXmlResult UpdateUploadedMediaEntities(object jsEngine, string xml,
												 IDictionary<string, UploadMediaEntity> uploadedMediaEntities);
	}
}
