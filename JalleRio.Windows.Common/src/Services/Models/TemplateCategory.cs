/*
 * Describes a template category by name and ordering, and supplies a comparer that treats two
 * categories as equal when their names match.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;
using System;
using System.Collections.Generic;

namespace JalleRio.Windows.Common.Services.Models
{
    public class TemplateCategory : ModelWithOriginalJson
    {
        [JsonProperty("name")]
        public string Name
        {
            get; set;
        }

        [JsonProperty("ordering")]
        public int Index
        {
            get; set;
        }
    }

    public class TemplateCategoryEqualityComparer : IEqualityComparer<TemplateCategory>
    {
        /// <summary>
        /// Index is ignored, so categories with the same name but a different ordering count as
        /// duplicates; two nulls are equal, one null is not.
        /// </summary>
        public bool Equals(TemplateCategory x, TemplateCategory y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;

            return x.Name == y.Name;
        }

        public int GetHashCode(TemplateCategory obj)
        {
            if (obj == null) return 0;
            return obj.Name.GetHashCode();
        }
    }
}
