/*
 * Extension helpers for Newtonsoft JSON: a property-to-string lookup that returns null instead of
 * throwing, and in-place recursive sorting of object keys. Sorting walks down through nested
 * objects and arrays; arrays keep their element order, but objects inside them get their keys
 * sorted.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace JalleRio.Windows.Desktop.Utils
{
    public static class JsonExtensions
    {
        public static string GetString(this JObject obj, string attr)
        {
            try
            {
                if (obj.IsPropertyExists(attr))
                {
                    // A token that cannot be cast to string, such as a nested object, throws; the
                    // catch turns that into null.
                    return (string) obj[attr];
                }
            }
            catch
            {
                // ignored
            }
            return null;
        }

        public static bool IsPropertyExists(this JObject obj, string attr)
        {
            // A property that holds JSON null is a non-null token here, so this returns true and
            // GetString then returns null through the cast.
            return (obj[attr] != null);
        }

        public static void Sort(this JArray jArray)
        {
            foreach (var item in jArray)
            {
                if (item is JArray jj) {
                    Sort(jj);
                }
                else if (item is JObject jObject)
                {
                    Sort(jObject);
                }
            }
        }

        public static void Sort(this JObject jObj)
        {
            // Taking a list snapshot first is needed because removing properties while enumerating
            // the live collection would fail.
            var props = jObj.Properties().ToList();
            foreach (var prop in props)
            {
                jObj.Remove(prop.Name);
            }

            foreach (var prop in props.OrderBy(p => p.Name))
            {
                // The same property instance is re-added, with its value intact. For example,
                // {"b":1,"a":{"d":2,"c":3}} becomes {"a":{"c":3,"d":2},"b":1}.
                jObj.Add(prop);
                if (prop.Value is JObject o)
                {
                    o.Sort();
                }
                else if (prop.Value is JArray array)
                {
                    array.Sort();
                }
            }
        }

        /// <summary>
        /// Tokens that are plain values are left unchanged.
        /// </summary>
        public static void Sort(this JToken jToken)
        {
            if (jToken.Type == JTokenType.Array)
            {
                (jToken as JArray).Sort();
            }
            else if(jToken.Type == JTokenType.Object)
            {
                (jToken as JObject).Sort();
            }
        }
    }
}
