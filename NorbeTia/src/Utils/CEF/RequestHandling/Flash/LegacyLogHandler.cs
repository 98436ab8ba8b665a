/*
 * Accepts log posts from embedded browser content and hands their entries to a legacy log
 * processor. The handler claims requests for one fixed logging URL. It reads the `lorvino_id` and
 * `data` form fields and resolves the id to a descriptor's Oid through the descriptor filter. The
 * processor parses the `data` text into entries, and those are forwarded together with the
 * subclass's `Source`. Every claimed request gets the same success reply, whether or not anything
 * was logged.
 */
using System;
using System.Collections.Specialized;
using System.Threading.Tasks;
using NorbeTia.Interfaces;
using JalleRio.Windows.Common.Logging.Models.LogFields;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Desktop.Utils.CEF.Models;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using Xilium.CefGlue;
namespace NorbeTia.Utils.CEF.RequestHandling.Flash
{
    /// <summary>
    /// Subclasses supply `Source`, which tags every forwarded batch. They may also override
    /// `ProcessLegacyLogEntries` to change what happens with a parsed batch.
    /// </summary>
    public abstract class LegacyLogHandler : BaseResourceLoader
    {
        private readonly ILegacyLogProcessor legacyLogProcessor;

        private readonly ILorvinoDescriptorFilter lorvinoDescriptorFilter;

        protected ILegacyLogProcessor LegacyLogProcessor => legacyLogProcessor;

        protected abstract LegacySourceFieldValues Source { get; }

        public LegacyLogHandler(ILegacyLogProcessor legacyLogProcessor, ILorvinoDescriptorFilter lorvinoDescriptorFilter)
        {
            this.legacyLogProcessor = legacyLogProcessor;
            this.lorvinoDescriptorFilter = lorvinoDescriptorFilter;
        }

        /// <summary>
        /// The match is on the whole URL, ignoring case. A query string or a missing trailing slash
        /// means this handler does not claim the request.
        /// </summary>
        public override bool IsProcessingRequest(CefRequest request)
        {
            return string.Equals(request.Url, "https://logger-app.example/log/", StringComparison.OrdinalIgnoreCase);
        }

        public override Task<CefRequestResponse> ProcessRequestAsync(CefRequest request)
        {
            // A request with no post data skips parsing entirely but still gets the success reply
            // below.
            if (request.PostData.Count > 0)
            {
                NameValueCollection nameValueCollection = base.GetFormData(request.PostData);
                Lid lid = Lid.Create(nameValueCollection["lorvino_id"]);
                string value = nameValueCollection["data"];
                // The null-conditional yields null when the filter knows no descriptor for this
                // id. Entries are forwarded only when `IsValid` accepts the resulting Oid and
                // `data` is non-empty.
                Oid oid = lorvinoDescriptorFilter.GetLorvinoDescriptorByLid(lid)?.Oid;
                if (oid.IsValid() && !string.IsNullOrEmpty(value))
                {
                    LegacyLogMessageData[] logEntries = legacyLogProcessor.GetLogEntries(value);
                    // A null result from `GetLogEntries` is treated as nothing to log. No error is
                    // raised.
                    if (logEntries != null)
                    {
                        ProcessLegacyLogEntries(oid, logEntries);
                    }
                }
            }

            // The reply is the same `{"success":true}` on every path, including ignored or
            // unparseable posts. `ContinueWithCallback` is false, so the response is returned
            // directly.
            CefRequestResponseDetails responseDetails = new CefRequestResponseDetails();
            responseDetails.ContinueWithCallback = false;
            return "{\"success\":true}".ToResponseTask(responseDetails);
        }

        /// <summary>
        /// Virtual hook between parsing and processing. The default passes the subclass's `Source`
        /// along with the Oid and entries.
        /// </summary>
        protected virtual void ProcessLegacyLogEntries(Oid lorvinoOid, LegacyLogMessageData[] logMessages)
        {
            legacyLogProcessor.ProcessLog(Source, lorvinoOid, logMessages);
        }
    }
}
