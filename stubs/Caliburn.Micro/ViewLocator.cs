// Stand-in for the Caliburn.Micro library (3.x API), written from the project's callers: see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace Caliburn.Micro
{
    /// <summary>
    /// The assemblies in which views are looked for; the bootstrapper fills it from
    /// SelectAssemblies.
    /// </summary>
    public static class AssemblySource
    {
        public static readonly IObservableCollection<Assembly> Instance = new BindableCollection<Assembly>();
    }

    /// <summary>
    /// Turns a type name into candidate names through regular-expression rules, in the order the
    /// rules were added.
    /// </summary>
    public class NameTransformer
    {
        private readonly List<(Regex Pattern, string Replacement, Regex Filter)> rules = new List<(Regex, string, Regex)>();

        /// <summary>
        /// A rule applies to names that match the replace pattern and, when given, the global filter
        /// pattern (which, like the replace pattern, may match part of the name).
        /// </summary>
        public void AddRule(string replacePattern, string replaceValue, string globalFilterPattern = null)
        {
            var filter = globalFilterPattern == null ? null : new Regex(globalFilterPattern);
            lock (rules)
            {
                rules.Add((new Regex(replacePattern), replaceValue, filter));
            }
        }

        public IEnumerable<string> Transform(string source)
        {
            lock (rules)
            {
                return rules
                    .Where(rule => (rule.Filter == null || rule.Filter.IsMatch(source)) && rule.Pattern.IsMatch(source))
                    .Select(rule => rule.Pattern.Replace(source, rule.Replacement))
                    .Distinct()
                    .ToList();
            }
        }
    }

    /// <summary>
    /// Finds the view for a view model by name: <c>A.ViewModels.B.XViewModel</c> gives
    /// <c>A.Views.B.XView</c>, then <c>A.ViewModels.B.XView</c>, then whatever the added rules and
    /// namespace mappings give, the first type found in <see cref="AssemblySource"/> winning.
    /// </summary>
    public static class ViewLocator
    {
        public static readonly NameTransformer NameTransformer = new NameTransformer();

        static ViewLocator()
        {
            NameTransformer.AddRule(@"^(?<ns>[\w.]*?)\.ViewModels\.(?<name>[\w.]*?)ViewModel$", "${ns}.Views.${name}View");
            NameTransformer.AddRule(@"^(?<name>[\w.]*?)ViewModel$", "${name}View");
        }

        public static Func<Type, DependencyObject, object, Type> LocateTypeForModelType = (modelType, displayLocation, context) =>
        {
            var name = modelType.FullName;
            var genericMark = name.IndexOf('`');
            if (genericMark >= 0)
            {
                name = name.Substring(0, genericMark);
            }

            var assemblies = AssemblySource.Instance.Count > 0
                ? AssemblySource.Instance.ToList()
                : AppDomain.CurrentDomain.GetAssemblies().ToList();
            return NameTransformer.Transform(name)
                .SelectMany(candidate => assemblies.Select(assembly => assembly.GetType(candidate, false)))
                .FirstOrDefault(type => type != null);
        };

        /// <summary>
        /// Creates the view; a text block stands in when none is found or it cannot be created.
        /// </summary>
        public static Func<Type, DependencyObject, object, UIElement> LocateForModelType = (modelType, displayLocation, context) =>
        {
            var viewType = LocateTypeForModelType(modelType, displayLocation, context);
            if (viewType == null)
            {
                return new TextBlock { Text = $"Cannot find view for {modelType}." };
            }
            if (viewType.IsAbstract || !typeof(UIElement).IsAssignableFrom(viewType))
            {
                return new TextBlock { Text = $"Cannot create {viewType}." };
            }

            var view = (UIElement)Activator.CreateInstance(viewType);
            viewType.GetMethod("InitializeComponent", BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null)
                ?.Invoke(view, null);
            return view;
        };

        public static Func<object, DependencyObject, object, UIElement> LocateForModel = (model, displayLocation, context) =>
            LocateForModelType(model.GetType(), displayLocation, context);

        /// <summary>
        /// Maps view models in namespaces matching the source (each '*' standing for any namespace
        /// part, a final ".*" for any sub-namespace) to views in the target namespace:
        /// <c>XViewModel</c> becomes <c>X</c> + suffix, in the sub-namespace first, then directly in
        /// the target.
        /// </summary>
        public static void AddNamespaceMapping(string nsSource, string nsTarget, string viewSuffix = "View")
        {
            var hasSubNamespaces = nsSource.EndsWith(".*");
            var head = hasSubNamespaces ? nsSource.Substring(0, nsSource.Length - 2) : nsSource;
            var headPattern = "^" + Regex.Escape(head).Replace(@"\*", @"[\w.]*?");
            const string namePattern = @"\.(?<basename>\w+)ViewModel$";

            if (hasSubNamespaces)
            {
                NameTransformer.AddRule(headPattern + @"\.(?<subns>[\w.]+)" + namePattern, nsTarget + ".${subns}.${basename}" + viewSuffix);
            }
            NameTransformer.AddRule(headPattern + (hasSubNamespaces ? @"(?:\.[\w.]+)?" : "") + namePattern, nsTarget + ".${basename}" + viewSuffix);
        }
    }
}
