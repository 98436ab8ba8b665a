/*
 * Converted XML plus a flag marking a conversion error.
 */
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Pdom
{
	public class ConvertedXmlResult
	{
		public string Xml { get; set; }
		public bool IsPdomConversionError { get; set; }
	}
}
