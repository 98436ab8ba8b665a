/*
 * Builds LorvinoXml values either from a compressed binary blob or from plain text. The blob holds
 * four revision bytes followed by zlib-compressed xml. The two parts are split by copying, the
 * revision is decoded from the first part, and the text is decompressed from the rest.
 */
using System;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Lorvino;

namespace JalleRio.Windows.Desktop.Utils
{
	public class LorvinoXmlProcessor : ILorvinoXmlProcessor
	{
		public const int RevisionBytesLength = 4;

		private readonly ICompressionLibrary compressionLibrary;

		private readonly IMediaManager mediaManager;

		private readonly IHashProvider hashProvider;

		public LorvinoXmlProcessor(ICompressionLibrary compressionLibrary, IMediaManager mediaManager, IHashProvider hashProvider)
		{
			this.compressionLibrary = compressionLibrary;
			this.mediaManager = mediaManager;
			this.hashProvider = hashProvider;
		}

		public virtual LorvinoXml ExtractCompressedLorvinoXmlWithExceptions(byte[] byteArrayContent)
		{
			// At least five bytes are needed; a blob of exactly four bytes is rejected because
			// nothing would remain to decompress.
			if (byteArrayContent == null || byteArrayContent.Length <= RevisionBytesLength)
			{
				throw new ArgumentException("Lorvino xml bytes are null or shorter than revision bytes length");
			}

			var revisionBytes = GetRevisionBytes(byteArrayContent);
			var xmlBytes = GetXmlBytes(byteArrayContent, revisionBytes);

			var revision = GetRevision(revisionBytes);

			var xmlContentAsString = compressionLibrary.DecompressWithZlib(xmlBytes);

			// Decompression that yields no text is treated as invalid input rather than as an
			// empty document.
			if (string.IsNullOrEmpty(xmlContentAsString))
			{
				throw new ArgumentException("Xml is null or empty");
			}

			return new LorvinoXml(xmlContentAsString, revision, null);
		}

		/// <summary>
		/// The text is the unpacked xml itself; it carries no revision.
		/// </summary>
		public virtual Task<LorvinoXml> CreateFromRtfWithExceptionsAsync(string rtf)
		{
			if (string.IsNullOrEmpty(rtf))
			{
				throw new ArgumentException("Xml is null or empty");
			}

			// Returns an already completed task, so nothing is awaited or run in the background.
			return Task.FromResult(new LorvinoXml(rtf, 0, null));
		}

		private byte[] GetRevisionBytes(byte[] byteArrayContent)
		{
			var revisionBytes = new byte[RevisionBytesLength];
			Buffer.BlockCopy(byteArrayContent, 0, revisionBytes, 0, revisionBytes.Length);

			return revisionBytes;
		}

		private byte[] GetXmlBytes(byte[] byteArrayContent, byte[] revisionBytes)
		{
			// Example: a 10-byte blob gives six xml bytes, copied from offset 4.
			var xmlBytes = new byte[byteArrayContent.Length - revisionBytes.Length];
			Buffer.BlockCopy(byteArrayContent, revisionBytes.Length, xmlBytes, 0, xmlBytes.Length);

			return xmlBytes;
		}

		/// <summary>
		/// BitConverter reads the bytes in the machine's order, which is little-endian on usual
		/// Windows hardware. The result therefore depends on what ChangeEndianness produces. With a
		/// full reversal, leading bytes 00 00 01 02 give revision 258.
		/// </summary>
		private uint GetRevision(byte[] revisionBytesLittleEndian)
		{
			byte[] revisionBytesBigEndian = revisionBytesLittleEndian.ChangeEndianness();

			return BitConverter.ToUInt32(revisionBytesBigEndian, 0);
		}
	}
}
