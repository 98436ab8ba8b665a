/*
 * Fetches three template lists from fixed endpoints, turns each JSON array into models that keep
 * their source JSON, and merges them into one bundle. Each list is requested separately and
 * converted inside its own request, so a network, status or parse failure makes just that list
 * null rather than failing the whole download.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using JetBrains.Annotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Services.Interfaces.Pitch;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Services.Fluent;

namespace JalleRio.Windows.Services.Services.Pitch
{
    public class TemplateService : ITemplateService
    {
        private readonly IHttpClient httpClient;
        private readonly ISerializationHelper serializationHelper;

        public TemplateService([NotNull] IHttpClient httpClient, [NotNull] ISerializationHelper serializationHelper)
        {
            this.httpClient = httpClient;
            this.serializationHelper = serializationHelper;
        }

        public async Task<TemplateBundle> DownloadTemplateBundleAsync(CancellationToken cancellationToken)
        {
            // Each task becomes a single-value observable; CombineLatest emits once all three have
            // a value, and awaiting returns that one combined bundle, whose members may be null.
            return await Observable.CombineLatest(
                DownloadTemplatesJson(cancellationToken).ToObservable(),
                DownloadTemplatesCategories(cancellationToken).ToObservable(),
                DownloadTemplatesColors(cancellationToken).ToObservable(),
                (templates, categories, colors) => new TemplateBundle
                {
                    Templates = templates,
                    Categories = categories,
                    Colors = colors
                });
        }


        public virtual async Task<IEnumerable<TemplateWithJson>> DownloadTemplatesJson(CancellationToken cancellationToken)
        {
            // Returns null on failure, including when the body is not a JSON array.
            return await httpClient.GetAsync<string>("https://templates.example/api/v2/templates/1/")
                    .WithCancellationToken(cancellationToken)
                    .WithConverter(ParseTemplateStringResponse<TemplateWithJson>)
                    .InCaseOfErrorReturn(null);
        }


        public virtual async Task<IEnumerable<TemplateCategory>> DownloadTemplatesCategories(CancellationToken cancellationToken)
        {
                // Same pattern as the templates list, producing category models.
                return await httpClient.GetAsync<string>("https://templates.example/api/v2/templates/categories/")
                    .WithCancellationToken(cancellationToken)
                    .WithConverter(ParseTemplateStringResponse<TemplateCategory> )
                    .InCaseOfErrorReturn(null);
        }

        public virtual async Task<IEnumerable<TemplateColor>> DownloadTemplatesColors(CancellationToken cancellationToken)
        {
                // Same pattern again, producing color models.
                return await httpClient.GetAsync<string>("https://templates.example/api/v2/templates/colors/")
                    .WithCancellationToken(cancellationToken)
                    .WithConverter(ParseTemplateStringResponse<TemplateColor> )
                    .InCaseOfErrorReturn(null);
        }

        /// <summary>
        /// For a body holding two objects, returns a list of two T, each deserialized by the helper
        /// from its element's text and holding that element as OriginalJson.
        /// </summary>
        public IEnumerable<T> ParseTemplateStringResponse<T>([NotNull] string stringResponse)
            where T : IModelWithOriginalJson
        {
            // The response must be a JSON array; parsing and deserialization are both eager,
            // so errors surface here, inside the request's error handler.
            return JArray.Parse(stringResponse)
                .Select(x =>
                {
                    // The token is turned back into text because the helper deserializes from
                    // strings.
                    var resultItem = serializationHelper.Deserialize<T>(x.ToString());
                    // Keeps the JToken itself, so fields the model does not map remain available.
                    resultItem.OriginalJson = x;
                    return resultItem;
                }).ToList();
        }
    }
}
