/*
 * Changes a font file name that ends in exactly ".swf" (a case-sensitive match) so that it ends in
 * ".keg" instead. A null name, an empty name and any other name are returned unchanged.
 */
using System;
using JalleRio.Windows.Core.Interfaces.Font;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.Utils.Font
{
    public class FontHelper : IFontHelper
    {
        public string ReplaceExtensionWithKegIfExtensionIsSwf(string fontName)
        {
            if (String.IsNullOrEmpty(fontName))
            {
                return fontName;
            }
            if (fontName.EndsWith(".swf"))
            {
                fontName = System.IO.Path.ChangeExtension(fontName, ".keg");
            }
            return fontName;
        }
    }
}
