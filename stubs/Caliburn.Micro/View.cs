// Stand-in for the Caliburn.Micro library (3.x API), written from the project's callers: see README.md.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace Caliburn.Micro
{
    /// <summary>
    /// Attached properties of views.
    /// </summary>
    public static class View
    {
        /// <summary>
        /// Marks a window or view created by the framework rather than written by hand.
        /// </summary>
        public static readonly DependencyProperty IsGeneratedProperty = DependencyProperty.RegisterAttached(
            "IsGenerated", typeof(bool), typeof(View), new PropertyMetadata(false));

        /// <summary>
        /// On a content control, shows the located and bound view of the model it is set to; plain
        /// values are shown as they are.
        /// </summary>
        public static readonly DependencyProperty ModelProperty = DependencyProperty.RegisterAttached(
            "Model", typeof(object), typeof(View), new PropertyMetadata(null, OnModelChanged));

        public static object GetModel(DependencyObject target) => target.GetValue(ModelProperty);

        public static void SetModel(DependencyObject target, object value) => target.SetValue(ModelProperty, value);

        private static void OnModelChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            if (!(target is ContentControl host) || e.NewValue == e.OldValue)
            {
                return;
            }

            var model = e.NewValue;
            if (model == null || model is string || model.GetType().IsValueType)
            {
                host.Content = model;
                return;
            }

            var view = ViewLocator.LocateForModel(model, host, null);
            ViewModelBinder.Bind(model, view, null);
            host.Content = view;
        }
    }

    /// <summary>
    /// What an action invoked from a view runs with.
    /// </summary>
    public class ActionExecutionContext
    {
        public FrameworkElement Source { get; set; }

        public EventArgs EventArgs { get; set; }
    }

    /// <summary>
    /// Supplies the arguments of actions invoked from views: a parameter named x takes the special
    /// value "$x" when there is one.
    /// </summary>
    public static class MessageBinder
    {
        public static readonly Dictionary<string, Func<ActionExecutionContext, object>> SpecialValues =
            new Dictionary<string, Func<ActionExecutionContext, object>>(StringComparer.OrdinalIgnoreCase)
            {
                { "$eventargs", context => context.EventArgs },
                { "$datacontext", context => context.Source.DataContext },
                { "$source", context => context.Source },
            };

        internal static object DetermineParameter(ActionExecutionContext context, ParameterInfo parameter)
        {
            var value = SpecialValues.TryGetValue("$" + parameter.Name, out var provider) ? provider(context) : null;
            return value == null || parameter.ParameterType.IsInstanceOfType(value)
                ? value
                : Convert.ChangeType(value, parameter.ParameterType);
        }
    }

    /// <summary>
    /// Binds a view to its model: the view's data context, then name conventions (a button named
    /// after a model method invokes it, guarded by a Can* property; an element named after a
    /// property shows it), then the model is told of its view.
    /// </summary>
    internal static class ViewModelBinder
    {
        public static void Bind(object model, DependencyObject view, object context)
        {
            if (view is FrameworkElement root)
            {
                root.DataContext = model;
                ApplyConventions(model, root);
            }
            (model as IViewAware)?.AttachView(view, context);
        }

        private static void ApplyConventions(object model, FrameworkElement root)
        {
            var modelType = model.GetType();
            foreach (var element in NamedElements(root))
            {
                var method = modelType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == element.Name && !m.IsSpecialName);
                var property = modelType.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                    .FirstOrDefault(p => p.Name == element.Name && p.GetIndexParameters().Length == 0);

                if (element is ButtonBase button && method != null)
                {
                    AttachAction(model, button, method);
                }
                else if (property != null)
                {
                    BindProperty(element, property);
                }
            }
        }

        /// <summary>
        /// Named elements below the root; nested user controls and windows bind their own models.
        /// </summary>
        private static IEnumerable<FrameworkElement> NamedElements(FrameworkElement root)
        {
            var pending = new Queue<object>(LogicalTreeHelper.GetChildren(root).Cast<object>());
            while (pending.Count > 0)
            {
                if (!(pending.Dequeue() is FrameworkElement element))
                {
                    continue;
                }
                if (!string.IsNullOrEmpty(element.Name))
                {
                    yield return element;
                }
                if (!(element is UserControl || element is Window))
                {
                    foreach (var child in LogicalTreeHelper.GetChildren(element))
                    {
                        pending.Enqueue(child);
                    }
                }
            }
        }

        private static void AttachAction(object model, ButtonBase button, MethodInfo method)
        {
            button.Click += (sender, e) =>
            {
                var context = new ActionExecutionContext { Source = button, EventArgs = e };
                var arguments = method.GetParameters().Select(p => MessageBinder.DetermineParameter(context, p)).ToArray();
                try
                {
                    method.Invoke(model, arguments);
                }
                catch (TargetInvocationException ex) when (ex.InnerException != null)
                {
                    ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                }
            };

            var guard = model.GetType().GetProperty("Can" + method.Name, BindingFlags.Public | BindingFlags.Instance);
            if (guard != null && IsUnset(button, UIElement.IsEnabledProperty))
            {
                button.SetBinding(UIElement.IsEnabledProperty, new Binding(guard.Name) { Mode = BindingMode.OneWay });
            }
        }

        private static void BindProperty(FrameworkElement element, PropertyInfo property)
        {
            DependencyProperty target =
                element is TextBox ? TextBox.TextProperty :
                element is TextBlock ? TextBlock.TextProperty :
                element is ToggleButton ? ToggleButton.IsCheckedProperty :
                element is RangeBase ? RangeBase.ValueProperty :
                element is ItemsControl ? ItemsControl.ItemsSourceProperty :
                element is ContentControl && !(element is ButtonBase) ? View.ModelProperty :
                null;
            var shown = target == View.ModelProperty ? ContentControl.ContentProperty : target;
            if (target == null || !IsUnset(element, shown))
            {
                return;
            }

            var twoWay = property.CanWrite && target != ItemsControl.ItemsSourceProperty && target != View.ModelProperty && target != TextBlock.TextProperty;
            element.SetBinding(target, new Binding(property.Name) { Mode = twoWay ? BindingMode.TwoWay : BindingMode.OneWay });
        }

        private static bool IsUnset(DependencyObject element, DependencyProperty property)
        {
            return element.ReadLocalValue(property) == DependencyProperty.UnsetValue;
        }
    }
}
