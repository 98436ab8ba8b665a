// Stand-in for the MahApps.Metro WPF control library, which no registry here serves; written from the project's callers: see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace MahApps.Metro
{
    /// <summary>
    /// A named resource dictionary address, either an accent or a base theme.
    /// </summary>
    public abstract class ThemeDictionary
    {
        protected ThemeDictionary(string name, Uri resourceAddress)
        {
            Name = name;
            ResourceAddress = resourceAddress;
        }

        public string Name { get; }

        public Uri ResourceAddress { get; }
    }

    /// <summary>
    /// A named colour accent.
    /// </summary>
    public class Accent : ThemeDictionary
    {
        public Accent(string name, Uri resourceAddress) : base(name, resourceAddress)
        {
        }
    }

    /// <summary>
    /// A named base theme (light or dark colours).
    /// </summary>
    public class AppTheme : ThemeDictionary
    {
        public AppTheme(string name, Uri resourceAddress) : base(name, resourceAddress)
        {
        }
    }

    /// <summary>
    /// Registers accents and themes by name and applies one pair to an application by swapping its
    /// merged resource dictionaries.
    /// </summary>
    public static class ThemeManager
    {
        internal const string WindowBackgroundKey = "WindowBackgroundBrush";
        internal const string WindowForegroundKey = "WindowForegroundBrush";

        private static readonly List<Accent> accents = new List<Accent>();

        private static readonly List<AppTheme> appThemes = new List<AppTheme>
        {
            new AppTheme("BaseLight", new Uri("/MahApps.Metro;component/Styles/Themes/BaseLight.xaml", UriKind.Relative))
        };

        /// <summary>
        /// Returns false, and keeps the first, when an accent of that name is already registered.
        /// </summary>
        public static bool AddAccent(string name, Uri resourceAddress)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));
            if (resourceAddress == null) throw new ArgumentNullException(nameof(resourceAddress));
            if (GetAccent(name) != null)
            {
                return false;
            }
            accents.Add(new Accent(name, resourceAddress));
            return true;
        }

        /// <summary>
        /// Null when no accent of that name is registered.
        /// </summary>
        public static Accent GetAccent(string name)
        {
            return accents.FirstOrDefault(a => string.Equals(a.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Null when no theme of that name exists.
        /// </summary>
        public static AppTheme GetAppTheme(string name)
        {
            return appThemes.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Removes any registered accent or theme dictionary from the application's merged
        /// dictionaries, then adds the theme and the accent, so the accent can override theme keys.
        /// </summary>
        public static void ChangeAppStyle(Application app, Accent newAccent, AppTheme newTheme)
        {
            if (app == null) throw new ArgumentNullException(nameof(app));
            if (newAccent == null) throw new ArgumentNullException(nameof(newAccent));
            if (newTheme == null) throw new ArgumentNullException(nameof(newTheme));

            var known = new HashSet<Uri>(accents.Concat<ThemeDictionary>(appThemes).Select(d => d.ResourceAddress));
            var merged = app.Resources.MergedDictionaries;
            foreach (var old in merged.Where(d => d.Source != null && known.Contains(d.Source)).ToList())
            {
                merged.Remove(old);
            }
            merged.Add(new ResourceDictionary { Source = newTheme.ResourceAddress });
            merged.Add(new ResourceDictionary { Source = newAccent.ResourceAddress });
        }
    }
}
