/*
 * Posts a document's markup and sync info to a per-host coedit sync endpoint, authorised by a
 * service token fetched first from a registry endpoint. UploadLorvinoXmlAsync awaits
 * GetServiceToken before building its request, because the token supplies both the host in the URL
 * and the token value in the body. Both calls pass null as the fallback result on error.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using JalleRio.Windows.Common.Services.Interfaces.Pitch;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Models.Coedit;
using JalleRio.Windows.Common.Services.Models.Tokens;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services.Pitch
{
    public class PitchCoeditService : IPitchCoeditService
    {
        private readonly IHttpClient httpClient;

        public PitchCoeditService(IHttpClient httpClient)
        {
            this.httpClient = httpClient;
        }

        public async Task<PitchCoeditSessionXmlData> UploadLorvinoXmlAsync(Oid oid, string lorvinoXml, string syncInfo)
        {
            // The token must come first: its Hostname fills the {0} slot of the sync URL.
            var serviceToken = await GetServiceToken(oid);
            // With no token there is no host to send to, so the upload is skipped and null is
            // returned.
            if (serviceToken == null)
            {
                return null;
            }

            PitchCoeditSessionXmlData coeditData = await httpClient.PostAsync<PitchCoeditSessionXmlData>(
                    "https://{0}/api/v1/presentation/{1}/sync", serviceToken.Hostname, oid)
                .WithJsonContent("token", serviceToken.Policy + " " + serviceToken.Signature)
                .WithJsonContent("lorvinoXml", lorvinoXml)
                .WithJsonContent("syncInfo", syncInfo)
                .InCaseOfErrorReturn(null);

            return coeditData;
        }

        /// <summary>
        /// Virtual, so a subclass can replace how the token is obtained; a null result makes
        /// UploadLorvinoXmlAsync return null.
        /// </summary>
        public virtual async Task<PitchCoeditServiceToken> GetServiceToken(Oid oid)
        {
            var token =  await httpClient.PostAsync<PitchCoeditServiceToken>("https://editorsessionregistry.service.example/api/meeting/collab-policy-auth/")
                .WithFormData("oid", oid.Value)
                .WithContentType("application/json")
                .InCaseOfErrorReturn(null);

            return token;
        }
    }
}
