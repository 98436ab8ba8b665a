using System;
using Newtonsoft.Json;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;

namespace JalleRio.Windows.Common.Services.Models.Tokens {
    /// <summary>
    /// Token from the token service; TimeStampUtc is when it was received, which its cache
    /// lifetime counts from.
    /// </summary>
    public class ServiceToken : EditorServiceToken {
        [JsonIgnore]
        public DateTime TimeStampUtc { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// The same method, URL and header as a token of the service-specific type.
        /// </summary>
        public T ToEditorServiceToken<T>() where T : EditorServiceToken, new() {
            return new T { Method = Method, Url = Url, Header = Header };
        }
    }
}
