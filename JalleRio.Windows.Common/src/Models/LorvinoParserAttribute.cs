/*
 * Attribute storing one media asset kind string in a public readonly field set by its constructor.
 */
namespace JalleRio.Windows.Common.Models
{
    using System;

    public class LorvinoParserAttribute : Attribute
    {
        public readonly string MediaAssetKind;

        public LorvinoParserAttribute(string mediaAssetKind)
        {
            this.MediaAssetKind = mediaAssetKind;
        }
    }
}
