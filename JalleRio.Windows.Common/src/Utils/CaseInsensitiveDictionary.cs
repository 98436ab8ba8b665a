/*
 * A string-keyed Dictionary whose keys compare ordinally and ignore case, so "Key" and "KEY"
 * address one entry.
 */
using System;
using System.Collections.Generic;

namespace JalleRio.Windows.Common.Utils
{
    public class CaseInsensitiveDictionary<TValue> : Dictionary<string, TValue>
    {
        public CaseInsensitiveDictionary() : base(StringComparer.OrdinalIgnoreCase)
        {}
    }
}
