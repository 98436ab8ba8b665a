// Stand-in for the WPFLocalizeExtension localization library, which no registry here serves; written from the project's callers: see README.md.
using System.Globalization;
using System.Threading;

namespace WPFLocalizeExtension.Engine
{
    /// <summary>
    /// Holds the culture that localized values are looked up in.
    /// </summary>
    public class LocalizeDictionary
    {
        private CultureInfo culture;

        private LocalizeDictionary()
        {
        }

        public static LocalizeDictionary Instance { get; } = new LocalizeDictionary();

        /// <summary>
        /// When true, setting Culture also sets the current thread's culture and UI culture.
        /// </summary>
        public bool SetCurrentThreadCulture { get; set; }

        /// <summary>
        /// The current thread's UI culture until one is set.
        /// </summary>
        public CultureInfo Culture
        {
            get { return culture ?? Thread.CurrentThread.CurrentUICulture; }
            set
            {
                culture = value;
                if (SetCurrentThreadCulture && value != null)
                {
                    Thread.CurrentThread.CurrentCulture = value;
                    Thread.CurrentThread.CurrentUICulture = value;
                }
            }
        }
    }
}
