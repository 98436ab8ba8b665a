/*
 * Describes one message box button by its localized text and its default, cancel and UAC flags,
 * plus a settable left-dock flag and automation id.
 */
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.Models
{
    public class MessageBoxButton
    {
        public I18nString Text { get; }
        public bool IsDefault { get; }
        public bool IsCancel { get; }
        public bool IsUacRequired { get; }

        public MessageBoxButton(I18nString text, bool isDefault = false, bool isCancel = false, bool isUac = false)
        {
            Text = text;
            IsDefault = isDefault;
            IsCancel = isCancel;
            IsUacRequired = isUac;
        }

        public bool DockLeft { get; set; }
        public string CustomAutomationId { get; set; }

        public override string ToString()
        {
            return $"{Text}_{IsDefault}_{IsCancel}_{IsUacRequired}_{DockLeft}_{CustomAutomationId}";
        }

        public override bool Equals(object obj)
        {
            var other = obj as MessageBoxButton;
            if (other != null)
            {
                // Text is compared by reference, so buttons holding equal but separate I18nString
                // objects are unequal; the other five properties compare by value.
                return ReferenceEquals(Text, other.Text) 
                    && IsDefault == other.IsDefault
                    && IsCancel == other.IsCancel
                    && IsUacRequired == other.IsUacRequired
                    && DockLeft == other.DockLeft
                    && CustomAutomationId == other.CustomAutomationId;
            }

            return false;
        }

        public override int GetHashCode()
        {
            // The hash comes from ToString, which includes DockLeft and CustomAutomationId, so
            // changing either after the button is put in a hash set changes its hash.
            return ToString().GetHashCode();
        }
    }
}
