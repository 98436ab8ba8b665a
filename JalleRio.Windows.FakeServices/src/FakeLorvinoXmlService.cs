/*
 * Serves presentation XML for an Oid from embedded resources or from two built-in defaults, and
 * answers uploads with fixed results, waiting first for any delay configured for that Oid.
 * Downloads and uploads go through DelayIfNeededAndGetOidWithoutPrefixAsync, which trims the pitch
 * prefix and awaits the delays listed for the trimmed value. DownloadLorvinoXmlWithExceptionsAsync
 * keeps per-instance counters so some Oids start returning null after a set number of calls.
 * GetOnlineLorvinoXmlHashAsync reuses that download path, so it advances the same counters.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

using System.Collections.Generic;

namespace JalleRio.Windows.FakeServices
{
    public class FakeLorvinoXmlService : ILorvinoXmlService
    {
        /// <summary>
        /// Oid value that gets an upload delay and a non-empty hash; the delay lookup uses the
        /// prefix-trimmed value, while GetLorvinoXml compares the raw Oid value.
        /// </summary>
        public const string UploadchangesOid = "Uploadchanges";

        public FakeLorvinoXmlService()
        {
            notEditableLorvinoDownloadCounter = new Dictionary<string, int>();
        }

        /// <summary>
        /// Keyed by the Oid with its pitch prefix removed and shared by all instances; the helper
        /// checks this table whatever downloadOnly is, so uploads of these Oids wait too.
        /// </summary>
        private static readonly Dictionary<string, TimeSpan> DelayBeforeDownload = new Dictionary<string, TimeSpan>()
        {
            {"SlowDownload", TimeSpan.FromSeconds(2)},
            {"Dummy1", TimeSpan.FromSeconds(2)},
            {"Dummy2", TimeSpan.FromSeconds(2)},
            {"SuperSlowDownload", TimeSpan.FromSeconds(10)}
        };

        /// <summary>
        /// Consulted only when downloadOnly is false and after any download delay, so an Oid listed
        /// in both tables waits for the sum of both.
        /// </summary>
        private static readonly Dictionary<string, TimeSpan> DelayBeforeUploadingXml = new Dictionary<string, TimeSpan>()
        {
            {UploadchangesOid, TimeSpan.FromSeconds(5)},
        };

        /// <summary>
        /// Returns the Oid value trimmed by TestUsers.TrimPitchPrefix. Example: the trimmed value
        /// "Uploadchanges" waits 5 seconds when called with downloadOnly false, but not at all on a
        /// download, since it is absent from DelayBeforeDownload.
        /// </summary>
        public static async Task<string> DelayIfNeededAndGetOidWithoutPrefixAsync(Oid oid, bool downloadOnly = true)
        {
            var oidWOPrefix = TestUsers.TrimPitchPrefix(oid.Value);

            TimeSpan delayTime;
            if (DelayBeforeDownload.TryGetValue(oidWOPrefix, out delayTime))
            {
                await Task.Delay(delayTime);
            }

            if (!downloadOnly &&
                DelayBeforeUploadingXml.TryGetValue(oidWOPrefix, out delayTime))
            {
                await Task.Delay(delayTime);
            }

            return oidWOPrefix;
        }

        /// <summary>
        /// Returned for Oids that have no embedded resource and no pitch prefix; the same instance
        /// is handed out on every such call.
        /// </summary>
        private LorvinoXml defaultLorvinoXml = new LorvinoXml(
            "<zuiprezi><zui-table></zui-table><style type=\"text/css\"></style><hash>3k4ytbfdsi</hash></zuiprezi>", 1, "");
        
        /// <summary>
        /// Returned instead of defaultLorvinoXml when the raw Oid value carries the pitch prefix.
        /// </summary>
        private LorvinoXml defaultPitchLorvinoXml = new LorvinoXml(
            "<lorvino version=\"2\" xmlns=\"http://lorvino.com/schema/lorvino/2\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"http://lorvino.com/schema/lorvino/2 http://lorvino.com/schema/lorvino/2\"><aspectRatio><aspectRatio value=\"16:9\"/></aspectRatio><overview><overview><xFields><xField name=\"usesChapters\"><xBool value=\"true\"/></xField></xFields><minimumScale><transform2D x=\"0\" y=\"0\" scale=\"2000\" rotation=\"0\"/></minimumScale><smartStructure><xConstructor name=\"chainSmartStructure\" type=\"smartStructure\"><xField name=\"chainLinks\"><xArray/></xField><xField name=\"children\"><xArray/></xField><xField name=\"id\"><xString value=\"6A959E2BD5CCD12BDD4BD1C53D8793B8\"/></xField></xConstructor></smartStructure></overview></overview><path><array><flyToOverview/></array></path><templateInfo><templateInfo><baseId><string value=\"blank_-_white\"/></baseId><themeId><string value=\"blank_-_white_default\"/></themeId></templateInfo></templateInfo></lorvino>", 1, "");
        
        /// <summary>
        /// Download counts per trimmed Oid, used by the special cases below; held per instance, so
        /// a new service starts every count again.
        /// </summary>
        private Dictionary<string, int> notEditableLorvinoDownloadCounter;

        public async Task<LorvinoXml> DownloadLorvinoXmlWithExceptionsAsync(Oid oid, CancellationToken cancellationToken)
        {
            var oidWOPrefix = await DelayIfNeededAndGetOidWithoutPrefixAsync(oid);
            // This Oid succeeds on its first two downloads and returns null from the third on: the
            // count goes 1, 2, then 3, which exceeds 2.
            if (oidWOPrefix == "qpylu6b6uk_9")
            {
                if (!notEditableLorvinoDownloadCounter.ContainsKey(oidWOPrefix))
                    notEditableLorvinoDownloadCounter[oidWOPrefix] = 0;
                notEditableLorvinoDownloadCounter[oidWOPrefix]++;
                if (notEditableLorvinoDownloadCounter[oidWOPrefix] > 2)
                {
                    return null;
                }
            }

            // Any Oid starting with this text succeeds once; the first call only creates the
            // counter entry, and every later call finds it and returns null.
            if (oidWOPrefix.StartsWith("Failing_2D_NotOwned"))
            {
                if (!notEditableLorvinoDownloadCounter.ContainsKey(oidWOPrefix))
                    notEditableLorvinoDownloadCounter[oidWOPrefix] = 0;
                else
                    return null;
            }

            // Resources are looked up in the assembly that holds FakeUserService, under a name
            // built from the Oid as formatted by interpolation, not from the trimmed value.
            var assembly = typeof(FakeUserService).GetTypeInfo().Assembly;
            var resourcePath = $"JalleRio.Windows.FakeServices.Prezis.{oid}.xml";
            var fakeXmlFileStream = assembly.GetManifestResourceStream(resourcePath);
            if (fakeXmlFileStream != null)
            {
                return GetLorvinoXml(oid, fakeXmlFileStream);
            }
            return TestUsers.HasPitchPrefix(oid.Value) ? defaultPitchLorvinoXml : defaultLorvinoXml;
        }

        /// <summary>
        /// Reads the whole stream and disposes it along with the reader; the version is always 1,
        /// and the hash stays empty unless the Oid matches.
        /// </summary>
        private LorvinoXml GetLorvinoXml(Oid oid, Stream zuiLorvinoXmlStream)
        {
            using (zuiLorvinoXmlStream)
            using (var streamReader = new StreamReader(zuiLorvinoXmlStream))
            {
                var lorvinoXml = streamReader.ReadToEnd();
                string hash = "";
                uint version = 1;

                // An exact ordinal comparison on the raw value, so a pitch-prefixed Uploadchanges
                // Oid gets an empty hash.
                if (string.Equals(oid.Value, UploadchangesOid))
                {
                    hash = "rdtasda";
                    version = 1;
                }

                return new LorvinoXml(lorvinoXml, version, hash);
            }
        }

        /// <summary>
        /// Awaits both the download and the upload delay for the Oid, then reports version 99999
        /// whatever XML was passed.
        /// </summary>
        public async Task<ServiceRequestResult<XmlUploadResult>> UploadLorvinoXmlAsync(Oid oid, string lorvinoXml)
        {
            await DelayIfNeededAndGetOidWithoutPrefixAsync(oid, false);
            return await Task.FromResult(new ServiceRequestResult<XmlUploadResult>
                {
                    Content = new XmlUploadResult
                        {
                            Version = 99999
                        }
                });
        }

        /// <summary>
        /// Invalid Oids give a result built with false and no download; otherwise it returns the
        /// downloaded XML's hash, or null when the download returns null, as it does for the
        /// counter-limited Oids.
        /// </summary>
        public async Task<OnlineLorvinoXmlHashResult> GetOnlineLorvinoXmlHashAsync(Oid oid)
        {
            if (!oid.IsValid())
            {
                return new OnlineLorvinoXmlHashResult(false);
            }

            var xmlResult = await DownloadLorvinoXmlWithExceptionsAsync(oid, CancellationToken.None);
            if (xmlResult != null)
            {
                return new OnlineLorvinoXmlHashResult(xmlResult.Hash);
            }
            return null;
        }

        /// <summary>
        /// Explicit implementation, reachable only through ILorvinoXmlService; it always reports
        /// version 0 and applies no delay.
        /// </summary>
        Task<ServiceRequestResult<OnlineLorvinoXmlVersionResult>> ILorvinoXmlService.GetOnlineLorvinoXmlVersionAsync(Oid oid)
        {
            return Task.FromResult(new ServiceRequestResult<OnlineLorvinoXmlVersionResult>
                {
                    Content = new OnlineLorvinoXmlVersionResult
                        {
                            Version = 0
                        }
                });
        }

        /// <summary>
        /// Applies the same delays and the same fixed version as UploadLorvinoXmlAsync; the version
        /// argument and the payload have no effect.
        /// </summary>
        public async Task<ServiceRequestResult<XmlUploadWithVersionResult>> UploadLorvinoXmlWithVersionAsync(Oid oid, uint version, string compressedLorvinoXmlAsBase64, CancellationToken cancellationToken)
        {
            await DelayIfNeededAndGetOidWithoutPrefixAsync(oid, false);
            return await Task.FromResult(new ServiceRequestResult<XmlUploadWithVersionResult>
                {
                    Content = new XmlUploadWithVersionResult
                        {
                            Version = 99999
                        }
                });
        }

        /// <summary>
        /// The hash and the token are dropped, and the base64 payload is passed on as the XML,
        /// which UploadLorvinoXmlAsync does not inspect.
        /// </summary>
        public async Task<ServiceRequestResult<XmlUploadResult>> UploadLorvinoXmlWithHashAsync(Oid oid, string compressedLorvinoXmlAsBase64, string hash, CancellationToken cancellationToken)
        {
            return await UploadLorvinoXmlAsync(oid, compressedLorvinoXmlAsBase64);
        }
    }
}
