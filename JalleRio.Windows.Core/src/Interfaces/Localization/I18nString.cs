using System.ComponentModel;

namespace JalleRio.Windows.Core.Interfaces.Localization
{
    /// <summary>
    /// Representation of string value used during translation.
    /// </summary>
    public interface I18nString : INotifyPropertyChanged
    {
        /// <summary>
        /// ID of associated translation row, which is used during lookup to translation table.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// String translated with language configured at application and current culture settings.
        /// </summary>
        string Value { get; }
    }

    /// <summary>
    /// Extension methods on <see cref="string"/> to support usage of such as <see cref="I18nString"/>.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Converts <see cref="string"/> to simple implementation of <see cref="I18nString"/>.
        /// </summary>
        /// <param name="value">Value to be used as result translated <see cref="string"/>, to be converted on <see cref="I18nString"/>.</param>
        /// <returns>Converted <see cref="string"/> on simple implementation of <see cref="I18nString"/></returns>
        public static I18nString ToStaticI18nString(this string value)
        {
            return new StaticString(value);
        }

        /// <summary>
        /// A fixed string with no translation lookup behind it.
        /// </summary>
        private class StaticString : I18nString
        {
            public StaticString(string value)
            {
                Value = value;
            }

            /// <summary>
            /// The id is the text itself, so two instances holding equal text also have equal ids.
            /// </summary>
            public string Id { get { return Value; } }            
            public string Value { get; }

            #pragma warning disable 67
            public event PropertyChangedEventHandler PropertyChanged;
            #pragma warning restore 67
        }
    }
}
