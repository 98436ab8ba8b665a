using System;

namespace JalleRio.Windows.Core.Models
{
    /// <summary>
    /// custom <see cref="Attribute"/> to feed enum property with resource service key
    /// </summary>
    public class DisplayValueResourceKeyAttribute : Attribute
    {
        public string ResourceKey { get; }

        /// <summary>
        /// The key is kept exactly as passed, with no check for null or empty.
        /// </summary>
        public DisplayValueResourceKeyAttribute(string resourceKey)
        {
            this.ResourceKey = resourceKey;
        }
    }
}
