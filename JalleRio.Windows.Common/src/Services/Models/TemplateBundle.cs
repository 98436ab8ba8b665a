/*
 * Groups the template, color and category collections into one bundle, and IsValid tells whether
 * all three were filled in.
 */
using JalleRio.Windows.Common.Services.Interfaces;
using System.Collections.Generic;
using NodaTime;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Common.Services.Models
{
    public class TemplateBundle
    {
        public IEnumerable<TemplateWithJson> Templates
        {
            get; set;
        }

        public IEnumerable<TemplateColor> Colors
        {
            get; set;
        }

        public IEnumerable<TemplateCategory> Categories
        {
            get; set;
        }
    }

    public static class TemplateBundleExtensions
    {
        /// <summary>
        /// False for a null bundle or for any null collection; empty collections still pass.
        /// </summary>
        public static bool IsValid(this TemplateBundle bundle) =>
            bundle?.Templates != null && bundle?.Colors != null && bundle?.Categories != null;
    }
}
