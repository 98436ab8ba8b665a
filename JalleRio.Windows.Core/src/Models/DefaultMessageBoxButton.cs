/*
 * Builds a MessageBoxButton marked as default, not cancel, and without the UAC flag.
 */
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.Models
{
    public class DefaultMessageBoxButton : MessageBoxButton
    {
        public DefaultMessageBoxButton(I18nString text) : base(text, true, false)
        {
        }
    }
}
