/*
 * Tests the desktop storage helpers against a temporary folder that is created per test instance
 * and deleted in `Dispose`. The first test builds a stored presentation by hand: a 4-byte
 * big-endian revision followed by zlib-compressed UTF-8 XML. It then reads that back through
 * `LorvinoXmlProcessor`, which uses the `CompressionLibrary`. The second test builds a zip with
 * text, byte and file entries, extracts it, and round-trips text through zlib and base64.
 */
using System;
using System.IO;
using System.Text;
using Ionic.Zlib;
using JalleRio.Windows.Desktop.Utils;
using Xunit;

namespace JalleRio.Windows.Tests.Desktop
{
    public class StorageTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance, so each test works in its own folder.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "desktop-storage-" + Guid.NewGuid().ToString("N"));
        private readonly CompressionLibrary compression = new CompressionLibrary(new FileManager(null, null));

        public StorageTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void StoredPresentationIsReadAsBigEndianRevisionAndZlibXml()
        {
            const string xml = "<zui-table><object id=\"0_1\"/></zui-table>";
            // These are the revision header bytes. Read big-endian they give 0·2²⁴ + 0·2¹⁶ + 1·256
            // + 2 = 258, the value asserted below.
            var stored = new byte[] { 0, 0, 1, 2 };
            var compressed = ZlibStream.CompressBuffer(Encoding.UTF8.GetBytes(xml));
            // Grows the array to hold the 4-byte header followed by the compressed body.
            Array.Resize(ref stored, 4 + compressed.Length);
            Buffer.BlockCopy(compressed, 0, stored, 4, compressed.Length);

            var lorvinoXml = new LorvinoXmlProcessor(compression, null, null).ExtractCompressedLorvinoXmlWithExceptions(stored);

            Assert.Equal(xml, lorvinoXml.Xml);
            Assert.Equal(258u, lorvinoXml.Revision);
            // A header with no compressed body after it is rejected with `ArgumentException`.
            Assert.Throws<ArgumentException>(() => new LorvinoXmlProcessor(compression, null, null).ExtractCompressedLorvinoXmlWithExceptions(new byte[4]));
        }

        [Fact]
        public void ZipArchiveAndZlibTextRoundTrip()
        {
            var sourceFile = Path.Combine(folder, "thumb.png");
            File.WriteAllBytes(sourceFile, new byte[] { 1, 2, 3 });
            var zipPath = Path.Combine(folder, "lorvino.pez");

            using (var zip = compression.CreateZipFile(false))
            {
                zip.AddContent("content/data.xml", "<xml/>", Encoding.UTF8);
                zip.AddContent("content/raw.bin", new byte[] { 9, 8 });
                zip.AddFile("media/thumb.png", sourceFile);
                // Text that is only whitespace is refused as a zip entry.
                Assert.Throws<ArgumentException>(() => zip.AddContent("empty.txt", " ", Encoding.UTF8));
                // A source file that does not exist fails when it is added, not when the zip is
                // saved.
                Assert.Throws<FileNotFoundException>(() => zip.AddFile("missing.png", Path.Combine(folder, "missing.png")));
                // Only the three entries that were accepted end up in the archive.
                zip.Save(zipPath);
            }

            var extracted = Path.Combine(folder, "out");
            using (var zip = compression.OpenZipFile(zipPath))
            {
                // Entry names with "/" come out as subfolders, as the reads below show.
                Assert.True(zip.ExtractAll(extracted));
            }

            Assert.Equal("<xml/>", File.ReadAllText(Path.Combine(extracted, "content", "data.xml")));
            Assert.Equal(new byte[] { 9, 8 }, File.ReadAllBytes(Path.Combine(extracted, "content", "raw.bin")));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Path.Combine(extracted, "media", "thumb.png")));

            // The accented letters check that UTF-8 survives the round trip, and the run of 500
            // 'x' gives zlib something to compress.
            var text = "\u00e9l\u00e8ve " + new string('x', 500);
            Assert.Equal(text, compression.DecompressWithZlib(Convert.FromBase64String(compression.CompressWithZlibAndConvertToBase64(text))));
        }
    }
}
