/*
 * Base for token requests: subclasses supply Url, and IsCacheable defaults to true unless
 * overridden.
 */
using System;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public abstract class ServiceTokenRequest {
        public abstract String Url { get; }

        public virtual Boolean IsCacheable => true;
    }
}
