/*
 * Declares an attached boolean HasError, false by default and registered without a change
 * callback, so it only stores a flag on an element; nothing in this class reads it.
 */
using System.Windows;

namespace JalleRio.Windows.Desktop.Helpers
{
	public static class TextBoxHelper {
		public static readonly System.Windows.DependencyProperty HasErrorProperty = System.Windows.DependencyProperty.RegisterAttached("HasError", typeof(bool), typeof(TextBoxHelper), new System.Windows.PropertyMetadata(false));
		public static bool GetHasError(System.Windows.DependencyObject element)
		{
			return ((bool)(element.GetValue(TextBoxHelper.HasErrorProperty)));
		}
		public static void SetHasError(System.Windows.DependencyObject element, bool value)
		{
			element.SetValue(TextBoxHelper.HasErrorProperty, value);
		}
	}
}
