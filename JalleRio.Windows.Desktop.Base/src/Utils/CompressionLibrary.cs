/*
 * Converts between strings and compressed bytes in memory with the Ionic.Zlib streams, and creates
 * zip file wrappers that share the injected file manager. Zlib output comes back as Base64 text,
 * while gzip output comes back as raw bytes. Text is encoded as UTF-8 before it is compressed.
 */
using System.IO;
using System.Text;
using Ionic.Zlib;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;

namespace JalleRio.Windows.Desktop.Utils
{
    public class CompressionLibrary : ICompressionLibrary
    {
        private readonly IFileManager fileManager;

        public CompressionLibrary(IFileManager fileManager)
        {
            this.fileManager = fileManager;
        }

        /// <summary>
        /// Pulls the whole payload through the zlib stream into a second memory stream, rewinds it,
        /// and reads it as text. The StreamReader detects a byte order mark and otherwise assumes
        /// UTF-8.
        /// </summary>
        public string DecompressWithZlib(byte[] compressedContent)
        {
            var result = string.Empty;
            using (var compressedStream = new MemoryStream(compressedContent))
            {
                using (var decompressionStream = new ZlibStream(compressedStream, CompressionMode.Decompress) {FlushMode = FlushType.Full})
                {
                    using (var decompressedStream = new MemoryStream())
                    {
                        decompressionStream.CopyTo(decompressedStream);
                        decompressedStream.Position = 0;
                        using (var streamReader = new StreamReader(decompressedStream))
                        {
                            result = streamReader.ReadToEnd();
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The zlib stream wraps the source bytes in compress mode and is read rather than written,
        /// so each read yields compressed bytes. Copying it out gives the complete zlib data, which
        /// is then Base64 encoded.
        /// </summary>
        public string CompressWithZlibAndConvertToBase64(string uncompressedContent)
        {
            using (var uncompressedStream = new MemoryStream(Encoding.UTF8.GetBytes(uncompressedContent)))
            {
                using (var compressionStream = new ZlibStream(uncompressedStream, CompressionMode.Compress) {FlushMode = FlushType.Full})
                {
                    using (var compressedStream = new MemoryStream())
                    {
                        compressionStream.CopyTo(compressedStream);
                        return System.Convert.ToBase64String(compressedStream.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Both factories pass the shared file manager to IonicZipFile: this one starts a new
        /// archive and OpenZipFile opens an existing path.
        /// </summary>
        public IZipFile CreateZipFile(bool noCompression)
        {
            return new IonicZipFile(fileManager, noCompression);
        }

        public IZipFile OpenZipFile(string zipFilePath)
        {
            return new IonicZipFile(fileManager, zipFilePath);
        }

        public byte[] CompressWithGzip(string stringToCompress)
        {
            var byteToCompress = Encoding.UTF8.GetBytes(stringToCompress);
            using (var compressedStream = new MemoryStream())
            {
                // The third argument keeps compressedStream open when the gzip stream is disposed.
                // Disposing it at the end of this block writes the final gzip data, so ToArray has
                // to come after the block.
                using (var zipStream = new GZipStream(compressedStream, CompressionMode.Compress, true))
                {
                    zipStream.Write(byteToCompress, 0, byteToCompress.Length);
                }

                compressedStream.Position = 0;
                return compressedStream.ToArray();
            }
        }
    }
}
