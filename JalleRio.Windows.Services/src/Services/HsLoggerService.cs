/*
 * Sends log batches to remote logging endpoints and reduces each outcome to a bool, with false for
 * empty input, unknown log types or any error in the request chain. Structured and GlassBox logs
 * are sent as gzip-compressed JSON. Legacy logs are sent as form data. The token-based requests
 * count as successful only when the response JSON carries a true "success" field.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services
{
    public class HsLoggerService : IHsLoggerService
    {
        private readonly IHttpClient httpClient;
        private readonly ISerializationHelper serializationHelper;
        private readonly ICompressionLibrary compressionLibrary;

        public HsLoggerService(
            IHttpClient httpClient,
            ISerializationHelper serializationHelper,
            ICompressionLibrary compressionLibrary)
        {
            this.httpClient = httpClient;
            this.serializationHelper = serializationHelper;
            this.compressionLibrary = compressionLibrary;
        }

        public async Task<bool> SendLogAsync(string logBatchJson, LogType logType)
        {
            if (string.IsNullOrEmpty(logBatchJson))
                return false;

            // Compression runs once before the branch, so both cases share one payload. It also
            // runs for log types that have no case below.
            var logData = compressionLibrary.CompressWithGzip(logBatchJson);

            switch (logType)
            {
                case LogType.Structured:
                    // Token request whose reply string is checked by ValidateReturnValueIsSuccess.
                    return await httpClient.SendTokenRequestAsync<string>(new HsLoggerTokenRequest())
                        .WithGZippedContent(logData)
                        .WithConverter(ValidateReturnValueIsSuccess)
                        .InCaseOfErrorReturn(false);
                case LogType.GlassBox:
                    // No converter is attached here, so the reply body is never checked for a
                    // success field.
                    return await httpClient.PostAsync("https://metrics-logger.example/log/json/")
                        .WithGZippedContent(logData)
                        .InCaseOfErrorReturn(false);
            }

            // Any LogType other than Structured or GlassBox ends here with false and sends
            // nothing.
            return false;
        }

        public async Task<bool> SendLegacyLogAsync(IDictionary<string, string> logBatch)
        {
            // A null or empty dictionary returns false without making a request.
            if (logBatch == null || logBatch.Count == 0)
                return false;

            return await httpClient.SendTokenRequestAsync<string>(new HsLegacyLoggerTokenRequest())
                .WithFormData(logBatch)
                .WithConverter(ValidateReturnValueIsSuccess)
                .InCaseOfErrorReturn(false);
        }

        /// <summary>
        /// Reads the boolean "success" property from the reply, so {"success":true} gives true and
        /// {"success":false} gives false.
        /// </summary>
        public bool ValidateReturnValueIsSuccess(string responseString)
        {
            return serializationHelper.GetValueFromJson<bool>(responseString, "success");
        }
    }
}
