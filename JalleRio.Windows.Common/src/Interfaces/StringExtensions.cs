/*
 * Wraps a plain string as an I18nString whose Id and Value are both that string. The private
 * wrapper ignores culture updates and never raises PropertyChanged, so anything bound to it keeps
 * showing the same text whatever the selected culture.
 */
namespace JalleRio.Windows.Common.Interfaces
{
    public static class StringExtensions
    {
        public static I18nString ToStaticI18nString(this string value)
        {
            return new StaticString(value);
        }

        private class StaticString : I18nString
        {
            public StaticString(string value)
            {
                this.Value = value;
            }

            public string Id => this.Value;

            public string Value { get; }

            public void Update(System.Globalization.CultureInfo cultureInfo)
            {
            }

            public override string ToString()
            {
                return this.Value;
            }

            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        }
    }
}
