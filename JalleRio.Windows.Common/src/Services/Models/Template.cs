/*
 * JSON model of a template, with its content, theme, colors, metadata and ordering. Identity rests
 * on template id, theme id and version. Id joins the template and theme ids, and ToString and
 * GetHashCode add the version. Equals compares the same three fields, so templates that are equal
 * hash alike.
 */
using System.Diagnostics.CodeAnalysis;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Common.Services.Models
{
    public class Template
    {
        public Template()
        {
            // Index and Version start at -1, so a template whose JSON lacks ordering or version
            // keeps -1 rather than 0.
            Index = -1;
            Version = -1;
        }

        [JsonProperty("difficulty")]
        public int? Difficulty { get; set; }

        [JsonProperty("category")]
        public string Category { get; set; }

        [JsonProperty("colors")]
        public TemplateColor[] Colors { get; set; }

        [JsonProperty("template_metadata")]
        public JToken TemplateMetadata { get; set; }

        [JsonProperty("isPublic")]
        public bool IsPublic { get; set; }

        [JsonProperty("variant")]
        public string Variant { get; set; }

        [JsonProperty("theme_thumbnail")]
        public string ThemeThumbnail { get; set; }

        [JsonProperty("xml")]
        public string Xml { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("themeId")]
        public string ThemeId { get; set; }

        [JsonProperty("org_id")]
        public string OrgId { get; set; }

        [JsonProperty("templateId")]
        public string TemplateId { get; set; }

        [JsonProperty("generation_key")]
        public string GenerationKey { get; set; }

        [JsonProperty("inTemplatechooser")]
        public bool InTemplatechooser { get; set; }

        [JsonProperty("thumbnail")]
        public string Thumbnail { get; set; }

        [JsonProperty("metadata")]
        public JToken Metadata { get; set; }

        [JsonProperty("version")]
        public int Version { get; set; }

        [JsonProperty("ordering")]
        public int Index { get; set; }

        /// <summary>
        /// E.g. template "t1" and theme "blue" give "t1_blue"; a null id becomes empty text.
        /// </summary>
        public string Id { get { return $"{TemplateId}_{ThemeId}"; } }

        public override string ToString()
        {
            return $"{Id}_{Version}";
        }

        public override bool Equals(object obj)
        {
            Template template2Compare = obj as Template;
            if (template2Compare == null)
            {
                return false;
            }
            // String == is ordinal and case-sensitive, and two null ids count as equal.
            return template2Compare.TemplateId == TemplateId &&
                   template2Compare.ThemeId == ThemeId &&
                   template2Compare.Version == Version;
        }

        public override int GetHashCode()
        {
            // Hashes the same text as ToString, e.g. "t1_blue_3", so templates that are equal
            // under Equals hash the same.
            return $"{Id}_{Version}".GetHashCode();
        }
    }
}
