/*
 * Converts XML through a caller-supplied engine, either by default or to a requested major and
 * minor version.
 */
using System;
using JalleRio.Windows.Common.Models.Pdom;

namespace JalleRio.Windows.PdomIntegration.Interfaces
{
    public interface ILorvinoXmlConverter
    {
        ConvertedXmlResult Convert(object jsEngine, string xml);

		ConvertedXmlResult ConvertToVersion(object jsEngine, string xml, 
			int majorVersion, int minorVersion);
	}
}
