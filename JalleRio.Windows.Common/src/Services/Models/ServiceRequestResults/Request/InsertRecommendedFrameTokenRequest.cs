/*
 * Token request for one snippet's content, with frameId interpolated into the path at
 * construction.
 */
using System;

namespace JalleRio.Windows.Common.Services.Models.ServiceRequestResults.Request {
    public class InsertRecommendedFrameTokenRequest : ServiceTokenRequest {
        private string url;

        public InsertRecommendedFrameTokenRequest(string frameId) {
            this.url = $"https://service.example/api/token/snippetcontent/{frameId}/";
        }

        public override string Url {
            get { return this.url; }
        }

        /// <summary>
        /// Overrides the base default of true, so this request is marked not cacheable.
        /// </summary>
        public override Boolean IsCacheable {
            get { return false; }
        }
    }
}
