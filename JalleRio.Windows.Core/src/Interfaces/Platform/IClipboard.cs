/*
 * Reads and writes clipboard text through two plain string calls.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface IClipboard
    {
        string GetText();

        void SetText(string text);
    }
}
