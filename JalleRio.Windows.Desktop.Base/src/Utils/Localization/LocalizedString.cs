/*
 * Holds a resource key and its format arguments, and exposes the text for a given culture as a
 * bindable Value that raises change notification. Id joins the key and arguments once at
 * construction, and equality and hashing use only Id and the runtime type, never the current text.
 * Update refreshes nested LocalizedString arguments first, so the formatted result picks up their
 * new text.
 */
using System;
using System.Globalization;
using System.Linq;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.ViewModels;
using JalleRio.Windows.Desktop.Properties;
using WPFLocalizeExtension.Engine;

namespace JalleRio.Windows.Desktop.Utils.Localization
{
    public class LocalizedString : ViewModelBase, I18nString
    {
        #region

        /// <summary>
        /// Null only in instances built through the protected parameterless constructor.
        /// </summary>
        protected readonly string resourceKey;
        private readonly object[] arguments;
        private string value;

        #endregion

        /// <summary>Used by MEF so only a default constructor is possible</summary>
        protected LocalizedString()
        {
        }

        public LocalizedString(CultureInfo cultureInfo, string resourceKey, params object[] arguments)
        {
            this.resourceKey = resourceKey ?? throw new ArgumentNullException("resourceKey");
            this.arguments = arguments ?? throw new ArgumentNullException("arguments");
            // Computed before Update and never recomputed, so a culture change leaves Id, equality
            // and hash codes unchanged.
            Id = GetTranslationId(resourceKey, arguments);
            Update(cultureInfo);
        }

        public string Id { get; }

        public virtual string Value
        {
            get { return value; }
            protected set
            {
                // Unchanged text raises no notification, so updating to a culture with the same
                // translation stays silent.
                if (this.value == value)
                {
                    return;
                }

                this.value = value;
                NotifyOfPropertyChange(() => Value);
            }
        }
        
        private string GetTranslationId(string resourceKey, params object[] arguments)
        {
            // For key "K" and arguments {"a", 3}, vals becomes {"K", "a", 3} and the Id is
            // "K,a,3". A nested LocalizedString adds its Value text as it was at construction.
            var vals = new object[arguments.Length + 1];
            vals[0] = resourceKey;

            if (arguments.Length != 0)
            {
                Array.Copy(arguments, 0, vals, 1, arguments.Length);
            }

            return string.Join(",", vals);
        }

        public virtual void Update(CultureInfo cultureInfo)
        {
            // string.Format turns a nested LocalizedString into text through ToString, which
            // returns Value, so nested strings must be updated before the format call.
            arguments.OfType<LocalizedString>().Apply(x => x.Update(cultureInfo));

            // A missing resource falls back to the key itself as the format string. With a
            // resource "Hi {0}" and the argument "x", Value becomes "Hi x".
            Value = string.Format(Properties.Resources.ResourceManager.GetString(resourceKey, cultureInfo) ?? resourceKey, arguments);
        }

        public override string ToString()
        {
            return Value;
        }

        #region Equality

        /// <summary>
        /// object.Equals is used for the null checks so this operator does not call itself. Two
        /// nulls are equal, and one null is never equal to a non-null.
        /// </summary>
        public static bool operator ==(LocalizedString a, LocalizedString b)
        {
            if (object.Equals(a, null) && object.Equals(b, null))
            {
                return true;
            }

            return !object.Equals(a, null) && !object.Equals(b, null) && 
                a.GetType() == b.GetType() &&
                a.Id == b.Id;
        }

        public static bool operator !=(LocalizedString a, LocalizedString b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            // A non-LocalizedString obj becomes null here, so the result is false.
            return this == obj as LocalizedString;
        }

        public override int GetHashCode()
        {
            // Id is null only for instances made by the parameterless constructor, and they all
            // hash to 0.
            return Id?.GetHashCode() ?? 0;
        }

        public bool Equals(LocalizedString other)
        {
            return this == other;
        }

        public bool Equals(LocalizedString x, LocalizedString y)
        {
            return x == y;
        }

        #endregion
    }
}
