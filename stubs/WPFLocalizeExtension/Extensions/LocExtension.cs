// Stand-in for the WPFLocalizeExtension localization library, which no registry here serves; written from the project's callers: see README.md.
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Windows.Markup;
using WPFLocalizeExtension.Engine;

namespace WPFLocalizeExtension.Extensions
{
    /// <summary>
    /// Localized value of a key "Assembly:Dictionary:Key": the entry Key of the resource file named
    /// Dictionary (e.g. Properties/Resources.resx) in that assembly, in LocalizeDictionary's culture.
    /// </summary>
    public class LocExtension : MarkupExtension
    {
        private static readonly ConcurrentDictionary<string, ResourceManager> Managers = new ConcurrentDictionary<string, ResourceManager>();

        public LocExtension(string key)
        {
            Key = key;
        }

        public string Key { get; set; }

        /// <summary>
        /// False, with the default value, when the key is not fully qualified, the assembly or its
        /// resource file is missing, or the entry is absent or of another type.
        /// </summary>
        public bool ResolveLocalizedValue<T>(out T resolvedValue)
        {
            resolvedValue = default(T);
            var parts = Key?.Split(':');
            if (parts == null || parts.Length != 3)
            {
                return false;
            }

            var manager = Managers.GetOrAdd(parts[0] + ":" + parts[1], _ => CreateManager(parts[0], parts[1]));
            if (manager?.GetObject(parts[2], LocalizeDictionary.Instance.Culture) is T typed)
            {
                resolvedValue = typed;
                return true;
            }
            return false;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            ResolveLocalizedValue(out object value);
            return value;
        }

        private static ResourceManager CreateManager(string assemblyName, string dictionary)
        {
            var assembly = FindAssembly(assemblyName);
            var resourceName = assembly?.GetManifestResourceNames()
                .FirstOrDefault(n => n == dictionary + ".resources" || n.EndsWith("." + dictionary + ".resources", StringComparison.Ordinal));
            return resourceName == null
                ? null
                : new ResourceManager(resourceName.Substring(0, resourceName.Length - ".resources".Length), assembly);
        }

        private static Assembly FindAssembly(string name)
        {
            var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
            if (loaded != null)
            {
                return loaded;
            }
            try
            {
                return Assembly.Load(name);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
