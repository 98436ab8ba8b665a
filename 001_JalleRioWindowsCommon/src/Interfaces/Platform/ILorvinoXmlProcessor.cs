using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Common.Interfaces.Platform
{
	/// <summary>
	/// Unpacks the compressed lorvino.xml from downloaded bytes.
	/// </summary>
	[InheritedExport]
	public interface ILorvinoXmlProcessor
	{
        /// <summary>
		/// Extracts the lorvino.xml from the downloaded byte array
		/// With exceptions only
		/// </summary>
		LorvinoXml ExtractCompressedLorvinoXmlWithExceptions(byte[] byteArrayContent);
	}
}
