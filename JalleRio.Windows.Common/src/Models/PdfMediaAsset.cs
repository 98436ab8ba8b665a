/*
 * PDF kind of MediaAsset carrying the page numbers to use; it requires an online URL to be valid.
 */
using System.Collections.Generic;

namespace JalleRio.Windows.Common.Models
{
    public class PdfMediaAsset : MediaAsset
    {
        public PdfMediaAsset(List<int> pageNumbers)
            : base(MediaAssetKind.Pdf)
        {
            // A null list defaults to page 1 alone.
            PageNumbers = pageNumbers ?? new List<int> { 1 };
        }

        public List<int> PageNumbers { get; private set; }

        public override bool IsOnlineAssetUrlRequired { get { return true; } }
    }
}
