/*
 * Downloads the template list as one raw string and turns it into template objects. The request
 * passes that string to ParseTemplateStringResponse as its converter, with null as the error
 * fallback. Parsing reads a JSON array and deserializes each element on its own, keeping the
 * element's JSON next to the object.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Services.Services;

namespace JalleRio.Windows.Services.Services
{
    public class TemplateService : JalleRio.Windows.Common.Services.Interfaces.ITemplateService
    {
        private readonly IHttpClient httpClient;
        private readonly ISerializationHelper serializationHelper;

        public TemplateService(IHttpClient httpClient, ISerializationHelper serializationHelper)
        {
            this.httpClient = httpClient;
            this.serializationHelper = serializationHelper;
        }

        public async Task<IEnumerable<JalleRio.Windows.Common.Services.Models.TemplateWithJson>> DownloadTemplatesJson()
        {
            var result = await this.httpClient.GetAsync<string>("https://app.example/api/v1/templates/1/")
                .WithConverter(this.ParseTemplateStringResponse)
                .InCaseOfErrorReturn(null);
            return result;
        }

        public List<JalleRio.Windows.Common.Services.Models.TemplateWithJson> ParseTemplateStringResponse(string stringResponse)
        {
            var templates = new List<JalleRio.Windows.Common.Services.Models.TemplateWithJson>();

            // Newtonsoft throws here if the text is not a JSON array; an empty array yields an
            // empty list.
            var jsonArray = JArray.Parse(stringResponse);
            foreach (var token in jsonArray)
            {
                // Each element is written back to text for the helper to deserialize, and the
                // untouched token is then kept as OriginalJson; list order follows the array.
                var tokenString = token.ToString();
                var templateItem =
                    this.serializationHelper.Deserialize<JalleRio.Windows.Common.Services.Models.TemplateWithJson>(
                        tokenString);
                templateItem.OriginalJson = token;
                templates.Add(templateItem);
            }

            return templates;
        }
    }
}
