/*
 * Declares a one-method font name contract, and [InheritedExport] makes every implementing class a
 * MEF export under IFontHelper.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Core;

namespace JalleRio.Windows.Core.Interfaces.Font
{
    [InheritedExport]
    public interface IFontHelper
    {
        string ReplaceExtensionWithKegIfExtensionIsSwf(string fontName);
    }
}
