/*
 * Lets a binding move keyboard focus: setting the attached IsFocused to true focuses the element,
 * and selects all its text first when it is a TextBox. A hidden element is focused later, through
 * a subscription to IsVisibleChanged whose TakeFirst filter checks for a true new value. Setting
 * false does nothing, and WPF runs the callback only when the value changes, so focusing again
 * needs the value to go back to false first.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.Helpers
{
	public static class FocusExtension
	{
		public static readonly System.Windows.DependencyProperty IsFocusedProperty = System.Windows.DependencyProperty.RegisterAttached("IsFocused", typeof(bool), typeof(FocusExtension), new System.Windows.UIPropertyMetadata(false, new System.Windows.PropertyChangedCallback(OnIsFocusedPropertyChanged)));
		public static bool GetIsFocused(DependencyObject obj)
		{
			return ((bool)(obj.GetValue(FocusExtension.IsFocusedProperty)));
		}
		public static void SetIsFocused(DependencyObject obj, bool value)
		{
			obj.SetValue(FocusExtension.IsFocusedProperty, value);
		}
		private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// The cast throws InvalidCastException when the property is attached to anything that
			// is not a UIElement.
			UIElement uie = ((UIElement)(d));
			if ((bool)(e.NewValue))
			{
				if (uie.IsVisible)
				{
					FocusExtension.FocusAndSelectAll(uie);
				}
				else
				{
					Observable
						.FromEventPattern<System.Windows.DependencyPropertyChangedEventHandler, System.Windows.DependencyPropertyChangedEventArgs>(
							handler =>
								(s, args) => handler(s, args),
							h => uie.IsVisibleChanged += h,
							h => uie.IsVisibleChanged -= h
						)
						.TakeFirst(x => ((bool)(x.EventArgs.NewValue)))
						.Subscribe((x) => FocusExtension.FocusAndSelectAll(((System.Windows.UIElement)(x.Sender))));
				}
			}
		}
		private static void FocusAndSelectAll(UIElement uie)
		{
			(uie as TextBox)?.SelectAll();
			uie.Focus();
		}
	}
}
