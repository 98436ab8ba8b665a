/*
 * Builds a MessageBoxButton marked as cancel, not default, and without the UAC flag.
 */
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.Models
{
    public class CancelMessageBoxButton : MessageBoxButton
    {
        public CancelMessageBoxButton(I18nString text) : base(text, false, true)
        {
        }
    }
}
