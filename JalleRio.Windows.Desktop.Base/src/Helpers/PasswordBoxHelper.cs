/*
 * Makes a PasswordBox's password bindable: BindPassword turns syncing on by hooking
 * PasswordChanged, and BoundPassword carries the text both ways. Typing raises PasswordChanged,
 * which writes the box's text into BoundPassword while the private UpdatingPassword flag is set,
 * so the resulting BoundPassword callback does not write it back into the box. A change coming
 * from the binding writes Password with the handler detached, so it is not echoed back as a second
 * BoundPassword update.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.Helpers
{
	public class PasswordBoxHelper  {
		/// <summary>
		/// Changes are ignored unless BindPassword is already true on the same box, so a value set
		/// before BindPassword is enabled reaches the box only at its next change.
		/// </summary>
		public static readonly System.Windows.DependencyProperty BoundPassword = System.Windows.DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxHelper), new System.Windows.PropertyMetadata(string.Empty, new System.Windows.PropertyChangedCallback(OnBoundPasswordChanged)));
		public static readonly System.Windows.DependencyProperty BindPassword = System.Windows.DependencyProperty.RegisterAttached("BindPassword", typeof(bool), typeof(PasswordBoxHelper), new System.Windows.PropertyMetadata(false, new System.Windows.PropertyChangedCallback(OnBindPasswordChanged)));
		/// <summary>
		/// Private re-entrancy flag, true only while HandlePasswordChanged writes BoundPassword.
		/// </summary>
		private static readonly System.Windows.DependencyProperty UpdatingPassword = System.Windows.DependencyProperty.RegisterAttached("UpdatingPassword", typeof(bool), typeof(PasswordBoxHelper), new System.Windows.PropertyMetadata(false));
		private static void OnBoundPasswordChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			System.Windows.Controls.PasswordBox box = (d as System.Windows.Controls.PasswordBox);
			if (((box == null)
						|| (PasswordBoxHelper.GetBindPassword(d) == false)))
			{
				return;
			}
			// Detach and re-attach around the write; the handler is a static method, so the
			// delegates compare equal and the box never ends up with two subscriptions.
			box.PasswordChanged -= new System.Windows.RoutedEventHandler(HandlePasswordChanged);
			string newPassword = ((string)(e.NewValue));
			if ((PasswordBoxHelper.GetUpdatingPassword(box) == false))
			{
				box.Password = newPassword;
			}
			box.PasswordChanged += new System.Windows.RoutedEventHandler(HandlePasswordChanged);
		}
		private static void OnBindPasswordChanged(System.Windows.DependencyObject dp, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			System.Windows.Controls.PasswordBox box = (dp as System.Windows.Controls.PasswordBox);
			if ((box == null))
			{
				return;
			}
			bool wasBound = ((bool)(e.OldValue));
			bool needToBind = ((bool)(e.NewValue));
			// WPF calls this only when the value actually changes, so exactly one branch runs:
			// true to false unhooks, false to true hooks.
			if ((wasBound == true))
			{
				box.PasswordChanged -= new System.Windows.RoutedEventHandler(HandlePasswordChanged);
			}
			if ((needToBind == true))
			{
				box.PasswordChanged += new System.Windows.RoutedEventHandler(HandlePasswordChanged);
			}
		}
		private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
		{
			System.Windows.Controls.PasswordBox box = (sender as System.Windows.Controls.PasswordBox);
			if ((box == null))
			{
				return;
			}
			PasswordBoxHelper.SetUpdatingPassword(box, true);
			PasswordBoxHelper.SetBoundPassword(box, box.Password);
			PasswordBoxHelper.SetUpdatingPassword(box, false);
		}
		public static void SetBindPassword(System.Windows.DependencyObject dp, bool value)
		{
			dp.SetValue(PasswordBoxHelper.BindPassword, value);
		}
		public static bool GetBindPassword(System.Windows.DependencyObject dp)
		{
			return ((bool)(dp.GetValue(PasswordBoxHelper.BindPassword)));
		}
		public static void SetBoundPassword(System.Windows.DependencyObject dp, string value)
		{
			dp.SetValue(PasswordBoxHelper.BoundPassword, value);
		}
		private static bool GetUpdatingPassword(System.Windows.DependencyObject dp)
		{
			return ((bool)(dp.GetValue(PasswordBoxHelper.UpdatingPassword)));
		}
		private static void SetUpdatingPassword(System.Windows.DependencyObject dp, bool value)
		{
			dp.SetValue(PasswordBoxHelper.UpdatingPassword, value);
		}
	}
}
