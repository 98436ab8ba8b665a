/*
 * Lets bindings drive a browser control: UriToNavigate navigates to an address and HtmlContent
 * loads an HTML string. Each callback accepts either a WPF WebBrowser or a WindowsFormsHost whose
 * Child is a Windows Forms WebBrowser. It ignores other elements and null or whitespace values, so
 * clearing a property leaves the current page shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.Integration;

namespace JalleRio.Windows.Desktop.Helpers
{
	public static class WebBrowserHelper {
		/// <summary>
		/// The callback runs only when the value changes, so setting the same address again does
		/// not reload the page.
		/// </summary>
		public static readonly System.Windows.DependencyProperty UriToNavigateProperty = System.Windows.DependencyProperty.RegisterAttached("UriToNavigate", typeof(string), typeof(WebBrowserHelper), new System.Windows.UIPropertyMetadata(null, new System.Windows.PropertyChangedCallback(UriToNavigatePropertyChanged)));
		/// <summary>
		/// Default null, so the first non-blank value triggers the callback.
		/// </summary>
		public static readonly System.Windows.DependencyProperty HtmlContentProperty = System.Windows.DependencyProperty.RegisterAttached("HtmlContent", typeof(string), typeof(WebBrowserHelper), new System.Windows.UIPropertyMetadata(null, new System.Windows.PropertyChangedCallback(HtmlContentPropertyChanged)));
		public static string GetUriToNavigate(System.Windows.DependencyObject obj)
		{
			return ((string)(obj.GetValue(WebBrowserHelper.UriToNavigateProperty)));
		}
		public static void SetUriToNavigate(System.Windows.DependencyObject obj, string value)
		{
			obj.SetValue(WebBrowserHelper.UriToNavigateProperty, value);
		}
		public static string GetHtmlContent(System.Windows.DependencyObject obj)
		{
			return ((string)(obj.GetValue(WebBrowserHelper.HtmlContentProperty)));
		}
		public static void SetHtmlContent(System.Windows.DependencyObject obj, string value)
		{
			obj.SetValue(WebBrowserHelper.HtmlContentProperty, value);
		}
		public static void UriToNavigatePropertyChanged(System.Windows.DependencyObject o, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			string newValue = (e.NewValue as string);
			if (string.IsNullOrWhiteSpace(newValue))
			{
				return;
			}
			// The WPF case is checked first and returns, so the host branch runs only for other
			// element types.
			System.Windows.Controls.WebBrowser WebBrowser = (o as System.Windows.Controls.WebBrowser);
			if ((WebBrowser != null))
			{
				WebBrowser.Navigate(newValue);
				return;
			}
			System.Windows.Forms.Integration.WindowsFormsHost WindowsFormsHost = (o as System.Windows.Forms.Integration.WindowsFormsHost);
			if ((WindowsFormsHost != null))
			{
				// If the host's Child is not a WebBrowser yet, the value is dropped and applies
				// only after the property changes again.
				System.Windows.Forms.WebBrowser Browser = (WindowsFormsHost.Child as System.Windows.Forms.WebBrowser);
				if ((Browser != null))
				{
					Browser.Navigate(newValue);
					return;
				}
			}
		}
		private static void HtmlContentPropertyChanged(System.Windows.DependencyObject o, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			string newString = (e.NewValue as string);
			if (string.IsNullOrWhiteSpace(newString))
			{
				return;
			}
			System.Windows.Controls.WebBrowser WebBrowser = (o as System.Windows.Controls.WebBrowser);
			if ((WebBrowser != null))
			{
				// The WPF control takes the markup through NavigateToString, the Windows Forms
				// control through its DocumentText property.
				WebBrowser.NavigateToString(newString);
				return;
			}
			System.Windows.Forms.Integration.WindowsFormsHost WindowsFormsHost = (o as System.Windows.Forms.Integration.WindowsFormsHost);
			if ((WindowsFormsHost != null))
			{
				System.Windows.Forms.WebBrowser Browser = (WindowsFormsHost.Child as System.Windows.Forms.WebBrowser);
				if ((Browser != null))
				{
					Browser.DocumentText = newString;
					return;
				}
			}
		}
	}
}
