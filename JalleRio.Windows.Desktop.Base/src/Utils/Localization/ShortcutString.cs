/*
 * Produces the display text for a keyboard shortcut and can rebuild it for another culture. The
 * constructor fixes the key and modifiers, builds an Id from them and calls Update. Update
 * composes the text and assigns it through Value, which raises a change notification only when the
 * text differs. Equality and hashing depend only on the key and modifiers, never on the rendered
 * text.
 */
#region

using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Input;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Desktop.Properties;

#endregion

namespace JalleRio.Windows.Desktop.Utils.Localization
{
    public class ShortcutString : ViewModelBase, I18nString, INotifyPropertyChanged
    {
        private const char ShortcutConcatanationChar = '+';
        private readonly Key key;
        private readonly ModifierKeys modifiers;
        private string value;

        public ShortcutString(System.Globalization.CultureInfo cultureInfo, Key key, ModifierKeys modifiers)
        {
            this.key = key;
            this.modifiers = modifiers;

            // The modifiers are written as their integer flags, so Key.S with Control|Shift gives
            // S_6. GetHashCode uses this Id, so instances that compare equal also hash alike.
            this.Id = $"{key}_{(int)modifiers}";

            Update(cultureInfo);
        }

        public string Id { get; }

        public virtual string Value
        {
            get
            {
                return this.value;
            }
            protected set
            {
                if (this.value == value)
                {
                    return;
                }

                this.value = value;
                NotifyOfPropertyChange();
            }
        }

        public override string ToString()
        {
            return this.Value;
        }

        public static bool operator ==(ShortcutString a, ShortcutString b)
        {
            if (Equals(objA: a, objB: null) && Equals(objA: b, objB: null))
            {
                return true;
            }

            if (Equals(objA: a, objB: null))
            {
                return false;
            }

            if (Equals(objA: b, objB: null))
            {
                return false;
            }

            // Instances of different runtime types never compare equal, even when they share the
            // same key and modifiers.
            return a.GetType() == b.GetType() && a.key == b.key && a.modifiers == b.modifiers;
        }

        public static bool operator !=(ShortcutString a, ShortcutString b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this.Equals(other: obj as ShortcutString);
        }

        public override int GetHashCode()
        {
            return this.Id?.GetHashCode() ?? 0;
        }

        public bool Equals(ShortcutString other)
        {
            return this == other;
        }

        public bool Equals(ShortcutString x, ShortcutString y)
        {
            return x == y;
        }

        public virtual void Update(System.Globalization.CultureInfo cultureInfo)
        {
            var valueBuilder = new StringBuilder();

            // Only Control, Shift and Alt are rendered, always in that order and each followed by
            // '+', and only the Control label is localized from resources. For example,
            // Control|Shift with Key.S yields the Control label followed by +Shift+S.
            if (this.modifiers.HasFlag(flag: ModifierKeys.Control))
            {
                valueBuilder.Append(value: Properties.Resources.ResourceManager.GetString(name: "ControlKeyText", culture: cultureInfo));
                valueBuilder.Append(value: ShortcutConcatanationChar);
            }

            if (this.modifiers.HasFlag(flag: ModifierKeys.Shift))
            {
                valueBuilder.Append(value: "Shift");
                valueBuilder.Append(value: ShortcutConcatanationChar);
            }

            if (this.modifiers.HasFlag(flag: ModifierKeys.Alt))
            {
                valueBuilder.Append(value: "Alt");
                valueBuilder.Append(value: ShortcutConcatanationChar);
            }

            // The key is appended by its enum name, so Key.F5 becomes F5.
            valueBuilder.Append(value: this.key);

            Value = valueBuilder.ToString();
        }
    }
}
