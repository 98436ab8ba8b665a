/*
 * Supplies template bundles chosen by the current test user name from TestUsers.I. One user gets a
 * single hard-coded Marketing template with no colors. Two other users get a bundle parsed from an
 * embedded templates.json resource, and every other user gets a null bundle. A public static
 * counter records how often the retry user requested templates.
 */
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JalleRio.Windows.Common.Services;
using JalleRio.Windows.Common.Services.Interfaces.Pitch;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.FakeServices
{
    public class FakeTemplateService : ITemplateService
    {
        /// <summary>
        /// Static and never reset in this class, so it accumulates across instances and calls; only
        /// the retry user increments it.
        /// </summary>
        public static int GettingTemplatesJsonCounter;
        public Task<TemplateBundle> DownloadTemplateBundleAsync(CancellationToken cancellationToken)
        {
            if (TestUsers.I.CurrentUser == "pitch-template")
            {
                return Task.FromResult(new TemplateBundle {Templates =
                    new[] {new TemplateWithJson()
                    {TemplateId="1"
                        , Xml = "template.xml"
                        , ThemeThumbnail = "themethumbnail.png"
                        , Thumbnail = "thumbnail.png"
                        , Category = "Marketing"
                         , Colors = new TemplateColor[]{}
                    }}, Categories = new[]{new TemplateCategory() { Name="Marketing"}}, Colors = new TemplateColor[]{}});
                
            }
            else if (TestUsers.I.CurrentUser == "pitch-template-with-org-templates"
                || TestUsers.I.CurrentUser == "pitch-template-with-org-templates-retry")
            {
                if (TestUsers.I.CurrentUser == "pitch-template-with-org-templates-retry")
                {
                    GettingTemplatesJsonCounter++;
                }
                // The parsed JSON is expected to hold templates, categories and colors arrays at
                // its root.
                var templatesJson = JToken.Parse(EmbeddedResourceHelper.GetResourceStringOrDummy($"{typeof(FakeTemplateService).Namespace}.PitchTemplates.templates.json"));

                // Each entry is deserialized and also keeps its own compact JSON text in
                // OriginalJson. Select is lazy, so this conversion runs only when a sequence is
                // enumerated, and again with new objects on each enumeration.
                return Task.FromResult(new TemplateBundle { Templates = templatesJson["templates"].Select(p =>
                {
                    var result = p.ToObject<TemplateWithJson>();
                    result.OriginalJson = p.ToString(Formatting.None);
                    return result;
                }), Categories = templatesJson["categories"].Select(x =>
                {
                    var result = x.ToObject<TemplateCategory>();
                    result.OriginalJson = x.ToString(Formatting.None);
                    return result;
                }), Colors = templatesJson["colors"].Select(x =>
                {
                    var result = x.ToObject<TemplateColor>();
                    result.OriginalJson = x.ToString(Formatting.None);
                    return result;
                })});
            }

            // Any other user gets a completed task whose bundle is null.
            return Task.FromResult<TemplateBundle>(null);
        }
    }
}
