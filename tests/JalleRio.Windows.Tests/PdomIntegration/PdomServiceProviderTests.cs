/*
 * Tests the presentation conversion and parsing provider. Each test instance builds a new provider
 * that logs into RecordingLog and disposes it afterwards. The tests cover converting and then
 * parsing a presentation into media assets, font files, sound flags and a content hash. They also
 * check that pitch documents pass through only up to a supported version, and that malformed XML
 * gives null with a logged error rather than an exception. V8FactAttribute marks every test as
 * skipped unless the process architecture is X64.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Models.Factory;
using JalleRio.Windows.Core.Utils;
using JalleRio.Windows.PdomIntegration;
using Xunit;

namespace JalleRio.Windows.Tests.PdomIntegration
{
    /// <summary>
    /// ClearScript's V8 native library is served for linux-x64 only: elsewhere these tests are skipped.
    /// </summary>
    public sealed class V8FactAttribute : FactAttribute
    {
        public V8FactAttribute()
        {
            // xUnit reports a test as skipped when Skip is non-null, so the check runs each time
            // the attribute is constructed.
            if (RuntimeInformation.ProcessArchitecture != Architecture.X64)
                Skip = "ClearScript V8 has no native library for " + RuntimeInformation.ProcessArchitecture + " (only linux-x64 is served)";
        }
    }

    public class PdomServiceProviderTests : IDisposable
    {
        /// <summary>
        /// The sample covers each asset kind. Objects o4 and o5 share resource p1 on pages 2 and 5.
        /// Object o7 has no url. Two font urls differ only in letter case. Track t1 is both the
        /// background track and a playTrack target.
        /// </summary>
        private const string Presentation = @"<?xml version=""1.0"" encoding=""utf-8""?>
<zuiprezi>
  <zui-table>
    <object id=""o1"" type=""image""><source>r1<url>http://media.example/a.jpg</url></source><resource><id>r1</id><url>http://media.example/a.jpg</url></resource></object>
    <object id=""o2"" type=""video""><source><url>https://www.youtube.com/watch?v=abc</url></source><resource><id>abc</id></resource></object>
    <object id=""o3"" type=""video""><source>v3<url>http://local.media.example/v.mp4</url></source></object>
    <object id=""o4"" type=""pdf"" page=""2""><resource><id>p1</id><url>http://media.example/d.pdf</url></resource></object>
    <object id=""o5"" type=""pdf"" page=""5""><resource><id>p1</id><url>http://media.example/d.pdf</url></resource></object>
    <object id=""o6"" type=""swf""><resource><id>s1</id><url>http://media.example/s.swf</url></resource></object>
    <object id=""o7"" type=""image""><source>r7</source></object>
  </zui-table>
  <style type=""text/css""><![CDATA[Logo { src: url('http://local.media.example/logo.png'); }
@font-face { font-family: A; src: url(""Arial.swf""); } @font-face { src: url(ARIAL.swf) } @font-face { src: url(Times.swf) }]]></style>
  <sound bgTrackId=""t1""><t id=""t1"" url=""http://local.media.example/bg.mp3"" resource=""null""/></sound>
  <path><s><playTrack id=""t1""/></s></path>
  <hash>3k4ytbfdsi</hash>
</zuiprezi>";

        /// <summary>
        /// The log records the string fields of each entry logged as an error, so the tests can
        /// assert on exception type and message.
        /// </summary>
        private readonly RecordingLog log = new RecordingLog();
        private readonly PdomServiceProvider provider;

        public PdomServiceProviderTests()
        {
            provider = new PdomServiceProvider(log, new MediaAssetFactory(new VideoThumbnailUrlProvider()), new SerializationHelper());
        }

        public void Dispose() => provider.Dispose();

        [V8Fact]
        public async Task ConvertedPresentationParsesToItsMediaFontsSoundsAndHash()
        {
            // As DownloadCommand: convert, then parse the converted XML.
            var converted = await provider.ConvertXmlAsync(Presentation);
            // The converted XML is parsed, not the input, and the hash below is computed from it.
            var pdom = await provider.ParseXmlAsync(converted.Xml);

            // The image without a url (o7) is dropped; the two pdf pages are one asset.
            Assert.Equal(new[]
            {
                "Image r1 http://media.example/a.jpg", "YoutubeVideo abc ", "EmbeddedVideo v3 http://local.media.example/v.mp4",
                "Pdf p1 http://media.example/d.pdf", "Swf s1 http://media.example/s.swf",
                "Sound t1 http://local.media.example/bg.mp3", "Logo  http://local.media.example/logo.png"
            }, pdom.MediaAssets.Select(a => $"{a.Kind} {a.OnlineAssetId} {a.OnlineAssetUrl}"));
            // The shared pdf asset gathers its page numbers in document order, 2 then 5.
            Assert.Equal(new[] { 2, 5 }, pdom.MediaAssets.OfType<PdfMediaAsset>().Single().PageNumbers);
            // Font names are deduplicated ignoring case, and the first spelling is kept:
            // "ARIAL.swf" is dropped after "Arial.swf".
            Assert.Equal(new[] { "Arial.swf", "Times.swf" }, pdom.FontFileNames);
            Assert.True(pdom.HasVoiceOver);
            // Both flags are set from the single track t1, which bgTrackId and a playTrack both
            // reference.
            Assert.True(pdom.HasBackgroundSound);
            // The content hash is the SHA-1 of the converted XML's UTF-8 bytes, not the value of
            // the hash element in the document.
            Assert.Equal(Sha1(converted.Xml), pdom.PitchContentHash);
            Assert.Empty(log.Errors);
        }

        [V8Fact]
        public async Task PitchDocumentsConvertUpToTheirSupportedVersion()
        {
            const string pitch = @"<lorvino version=""2"" xmlns=""http://lorvino.com/schema/lorvino/2""><path><array><flyToOverview/></array></path></lorvino>";

            var current = await provider.ConvertXmlAsync(pitch);
            var newer = await provider.ConvertXmlAsync(@"<lorvino version=""3""/>");

            // A version-2 pitch document is already at its supported version and comes back
            // unchanged.
            Assert.Equal(pitch, current.Xml);
            Assert.False(current.IsPdomConversionError);
            // Version 3 is beyond what is supported: the result flags an error with null XML, and
            // exactly one error entry names PdomConversionException.
            Assert.True(newer.IsPdomConversionError);
            Assert.Null(newer.Xml);
            Assert.Equal(typeof(PdomConversionException).FullName, log.Errors.Single()[LogFieldKeys.ExceptionType]);
        }

        [V8Fact]
        public async Task MalformedXmlIsLoggedAndYieldsNoResult()
        {
            // The hash element is never closed, so the parser meets an unexpected zuiprezi end
            // tag.
            const string malformed = "<zuiprezi><hash>x</zuiprezi>";

            var pdom = await provider.ParseXmlAsync(malformed);

            // The failure is turned into a null result and a single logged error, not a thrown
            // exception.
            Assert.Null(pdom);
            var error = Assert.Single(log.Errors);
            // The logged type only has to begin with AggregateException's name, because the error
            // surfaces wrapped.
            Assert.StartsWith(typeof(AggregateException).FullName, error[LogFieldKeys.ExceptionType]);
            Assert.Contains("Unexpected end tag </zuiprezi>", error[LogFieldKeys.ExceptionMessage]);
        }

        private static string Sha1(string text)
        {
            using (var sha1 = SHA1.Create())
                return string.Concat(sha1.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
        }

        /// <summary>
        /// Keeps the string fields of each entry logged as an error.
        /// </summary>
        private class RecordingLog : IStructuredLogging
        {
            /// <summary>
            /// Each call to LogError adds that entry's field dictionary here.
            /// </summary>
            public readonly List<Dictionary<string, string>> Errors = new List<Dictionary<string, string>>();

            /// <summary>
            /// The action, object and trigger values are ignored, and every call returns a fresh
            /// entry.
            /// </summary>
            public IStructuredLogEntry CreateLogEntry(ActionLogFieldValues action, ObjectLogFieldValues @object, TriggerLogFieldValues trigger) => new Entry(this);

            private class Entry : IStructuredLogEntry
            {
                private readonly RecordingLog log;
                private readonly Dictionary<string, string> fields = new Dictionary<string, string>();
                public Entry(RecordingLog log) { this.log = log; }
                /// <summary>
                /// Only string fields are kept. A repeated key overwrites the earlier value
                /// whatever allowsOverriding says.
                /// </summary>
                public IStructuredLogEntry AddField(string key, string value, bool allowsOverriding = false) { fields[key] = value; return this; }
                /// <summary>
                /// Fields of other types are dropped, so assertions can read only string fields.
                /// </summary>
                public IStructuredLogEntry AddField(string key, Enum value, bool allowsOverriding = false) => this;
                public IStructuredLogEntry AddField(string key, bool value, bool allowsOverriding = false) => this;
                public IStructuredLogEntry AddField(string key, int value, bool allowsOverriding = false) => this;
                public IStructuredLogEntry AddField(string key, double value, bool allowsOverriding = false) => this;
                public IStructuredLogEntry AddOwnershipInfo(UserId ownerId) => this;
                public IStructuredLogEntry AddLorvinoCreationRightsInfo() => this;
                /// <summary>
                /// Entries logged through Log are discarded, and only LogError reaches Errors.
                /// </summary>
                public void Log() { }
                /// <summary>
                /// The entry's own dictionary is added, not a copy, so fields added after this call
                /// would still show up.
                /// </summary>
                public void LogError() => log.Errors.Add(fields);
                public bool HasField(string fieldKey) => fields.ContainsKey(fieldKey);
            }
        }
    }
}
