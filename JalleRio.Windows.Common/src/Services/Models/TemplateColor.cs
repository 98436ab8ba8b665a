/*
 * Describes a template color by ordering, name and hex code, plus a comparer that matches colors
 * by name alone.
 */
using Newtonsoft.Json;
using JalleRio.Windows.Common.Models;
using System;
using System.Collections.Generic;

namespace JalleRio.Windows.Common.Services.Models
{
    public class TemplateColor : ModelWithOriginalJson
    {
        [JsonProperty("ordering")]
        public int Index
        {
            get; set;
        }

        [JsonProperty("name")]
        public string Name
        {
            get; set;
        }

        [JsonProperty("hexcode")]
        public string HexCode
        {
            get; set;
        }
    }

    public class TemplateColorEqualityComparer : IEqualityComparer<TemplateColor>
    {
        /// <summary>
        /// HexCode and Index take no part, so two colors with the same name but different hex codes
        /// compare equal, e.g. when used with Distinct.
        /// </summary>
        public bool Equals(TemplateColor x, TemplateColor y)
        {
            if (ReferenceEquals(x, y)) return true;
            if (x == null || y == null) return false;

            return x.Name == y.Name;
        }

        /// <summary>
        /// Hashes the name only, which keeps hashing in line with Equals; null gets 0.
        /// </summary>
        public int GetHashCode(TemplateColor obj)
        {
            if (obj == null) return 0;
            return obj.Name.GetHashCode();
        }
    }
}
