/*
 * Wraps the WPF clipboard so that any failure while reading or writing text is swallowed: reads
 * then return null and writes do nothing.
 */
using JalleRio.Windows.Core.Interfaces.Platform;
using System.Windows;

namespace JalleRio.Windows.Desktop.Utils
{
    public class WpfClipboard : IClipboard
    {
        public string GetText()
        {
            try
            {
                return Clipboard.GetText();
            }
            catch
            {
                // ignored
            }

            return null;
        }

        public void SetText(string text)
        {
            try
            {
                // Null or empty text is skipped before it reaches the clipboard.
                if (string.IsNullOrEmpty(text))
                {
                    return;
                }

                Clipboard.SetText(text);
            }
            catch
            {
                // ignored
            }
        }
    }
}
