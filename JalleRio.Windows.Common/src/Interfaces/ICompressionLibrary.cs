/*
 * MEF exports each implementing class under this contract, which covers zlib decoding to text,
 * zlib encoding to Base64, gzip encoding of strings, and creating or opening zip archives.
 */
namespace JalleRio.Windows.Common.Interfaces
{
    using System.ComponentModel.Composition;

    [InheritedExport]
    public interface ICompressionLibrary
    {
        string DecompressWithZlib(byte[] compressedContent);

        string CompressWithZlibAndConvertToBase64(string uncompressedContent);

        IZipFile CreateZipFile(bool noCompression);

        IZipFile OpenZipFile(string zipFilePath);

        byte[] CompressWithGzip(string stringToCompress);
    }
}
