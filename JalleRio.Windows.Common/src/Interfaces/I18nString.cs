namespace JalleRio.Windows.Common.Interfaces
{
    using System.ComponentModel;
    using System.Globalization;

    /// <summary>
    /// Represents an i18n string which is constructed from a string id and the current culture.
    /// </summary>
    public interface I18nString : INotifyPropertyChanged
    {
        /// <summary>
        /// The string id that the value is looked up from.
        /// </summary>
        string Id { get; }

        string Value { get; }

        /// <summary>
        /// Reloads the value for the given culture; implementations can raise PropertyChanged when
        /// it changes.
        /// </summary>
        void Update(CultureInfo cultureInfo);
    }
}
