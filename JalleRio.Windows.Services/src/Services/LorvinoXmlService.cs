/*
 * Downloads, uploads and queries the server copy of an XML document keyed by an Oid, mostly
 * through the HTTP client's fluent token-request chain. A download arrives as a zipped stream,
 * which is unpacked to a string and handed to the processor to build the object. The three upload
 * methods all go through one generic method that posts the base64 zipped content and adds a
 * version or hash field only when one is given. Uploads, version lookups and hash lookups return
 * an empty or negative result without sending a request when the Oid is not valid.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;
using JalleRio.Windows.Common.Services.Models.Tokens.Request;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services
{
    public class LorvinoXmlService : ILorvinoXmlService
    {
        private readonly IHttpClient httpClient;
        private readonly ILorvinoXmlProcessor lorvinoXmlProcessor;
        private readonly ISerializationHelper serializationHelper;

        public LorvinoXmlService(IHttpClient httpClient, ILorvinoXmlProcessor lorvinoXmlProcessor,
            ISerializationHelper serializationHelper)
        {
            this.httpClient = httpClient;
            this.lorvinoXmlProcessor = lorvinoXmlProcessor;
            this.serializationHelper = serializationHelper;
        }

        public async Task<LorvinoXml> DownloadLorvinoXmlWithExceptionsAsync(Oid oid,
            CancellationToken cancellationToken)
        {
            // Success status is not enforced, so the response body is read as a stream and
            // unzipped whatever the status code.
            using (var stream = await this.httpClient
                .SendTokenRequestAsync<HttpResponseMessage>(new LorvinoXmlDownloadTokenRequest(oid))
                .WithoutEnsuringSuccessStatusCode()
                .WithCancellationToken(cancellationToken)
                .AsStreamAsync())
            {
                // The unzipped text is passed to the processor as RTF, and any exception it raises
                // reaches the caller.
                var rtf = await stream.GetStringFromZippedStreamAsync();
                return await this.lorvinoXmlProcessor.CreateFromRtfWithExceptionsAsync(rtf);
            }
        }

        public async Task<ServiceRequestResult<XmlUploadResult>> UploadLorvinoXmlAsync(Oid oid,
            string compressedLorvinoXmlAsBase64)
        {
            return await this.UploadLorvinoXmlBase<XmlUploadResult>(oid, compressedLorvinoXmlAsBase64,
                CancellationToken.None);
        }

        public async Task<ServiceRequestResult<XmlUploadResult>> UploadLorvinoXmlWithHashAsync(Oid oid,
            string compressedLorvinoXmlAsBase64, string hash, CancellationToken cancellationToken)
        {
            return await this.UploadLorvinoXmlBase<XmlUploadResult>(oid, compressedLorvinoXmlAsBase64,
                cancellationToken, null, hash);
        }

        public async Task<ServiceRequestResult<XmlUploadWithVersionResult>> UploadLorvinoXmlWithVersionAsync(
            Oid oid,
            uint version, string compressedLorvinoXmlAsBase64, CancellationToken cancellationToken)
        {
            return await this.UploadLorvinoXmlBase<XmlUploadWithVersionResult>(oid,
                 compressedLorvinoXmlAsBase64, cancellationToken, version);
        }

        /// <summary>
        /// Holds the upload logic shared by the public upload methods; the constraint on T lets the
        /// version result type reuse it. An invalid Oid gives an empty result and no request is
        /// sent.
        /// </summary>
        public virtual async Task<ServiceRequestResult<T>> UploadLorvinoXmlBase<T>(Oid oid,
            string compressedLorvinoXmlAsBase64, CancellationToken cancellationToken, uint? version = null,
            string hash = null) where T : XmlUploadResult
        {
            if (!oid.IsValid())
            {
                return new ServiceRequestResult<T>();
            }

            return await this.httpClient.SendTokenRequestAsync<T>(new LorvinoXmlUploadTokenRequest(oid))
                .WithoutEnsuringSuccessStatusCode()
                .WithFormData("b64_zipped_xml_content", compressedLorvinoXmlAsBase64)
                .WithConditionalFormData(version.HasValue, "version", version.ToString())
                .WithConditionalFormData(hash?.Length == 40, "hash",
                    hash)
                .WithCancellationToken(cancellationToken)
                .AsServiceRequestResult();
        }

        public async Task<ServiceRequestResult<OnlineLorvinoXmlVersionResult>> GetOnlineLorvinoXmlVersionAsync(
            Oid oid)
        {
            if (!oid.IsValid())
            {
                return new ServiceRequestResult<OnlineLorvinoXmlVersionResult>();
            }

            return await this.httpClient
                .SendTokenRequestAsync<OnlineLorvinoXmlVersionResult>(new OnlineLorvinoXmlVersionTokenRequest(oid))
                .AsServiceRequestResult();
        }

        public async Task<OnlineLorvinoXmlHashResult> GetOnlineLorvinoXmlHashAsync(Oid oid)
        {
            if (!oid.IsValid())
            {
                return new OnlineLorvinoXmlHashResult(false);
            }

            // Posts the Oid as form data and converts the response text with the parser below; if
            // the chain hits an error, the result is null.
            var result =
                await
                    this.httpClient.PostAsync<string>("https://api.example/api/desktop/hash/json/")
                        .WithFormData("oid", oid.Value)
                        .WithConverter(ParseResponseStringToOnlineLorvinoXmlHashResult)
                        .InCaseOfErrorReturn(null);
            return result;
        }

        /// <summary>
        /// Parsing has three outcomes: a "hash" value gives a result carrying that hash; an "error"
        /// value that matches the does-not-exist message gives a false result; anything else gives
        /// null, which callers cannot tell apart from a failed request.
        /// </summary>
        public OnlineLorvinoXmlHashResult ParseResponseStringToOnlineLorvinoXmlHashResult(string responseString)
        {
            var hash = this.serializationHelper.GetValueFromJson<string>(responseString, "hash");
            if (hash != null)
            {
                return new OnlineLorvinoXmlHashResult(hash);
            }

            return !this.GetLorvinoNotExists(responseString) ? null : new OnlineLorvinoXmlHashResult(false);
        }

        /// <summary>
        /// The comparison ignores case, and a missing "error" value counts as false.
        /// </summary>
        private bool GetLorvinoNotExists(string jsonContent) => string.Equals(
            this.serializationHelper.GetValueFromJson<string>(jsonContent, "error"),
            "ERROR: LORVINO DOES NOT EXIST",
            StringComparison.OrdinalIgnoreCase);
    }
}
