using System.ComponentModel.Composition;
using System.Threading.Tasks;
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

		/// <summary>
		/// Builds the lorvino.xml from the text unpacked from a storage download
		/// With exceptions only
		/// </summary>
		Task<LorvinoXml> CreateFromRtfWithExceptionsAsync(string rtf);
	}
}
