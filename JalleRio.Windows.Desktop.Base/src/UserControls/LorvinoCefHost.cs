/*
 * Hosts a LorvinoCefWebBrowser as the Windows Forms child and keeps it pointed at BrowserUrl: a
 * URL change navigates the current browser, and assigning a browser navigates it to the URL
 * already set. Disposal goes through DesktopWindowsFormsHost, which disposes the child on the
 * thread that created it.
 */
using JalleRio.Windows.Desktop.Utils.CEF;
using System.Windows;
using System.Windows.Forms;

namespace JalleRio.Windows.Desktop.UserControls
{
	public class LorvinoCefHost : DesktopWindowsFormsHost
	{
		/// <summary>
		/// A URL set before the browser child exists is applied in the LorvinoCefBrowser setter
		/// instead.
		/// </summary>
		public static readonly DependencyProperty BrowserUrlProperty = DependencyProperty.Register(
			nameof(BrowserUrl),
			typeof(string),
			typeof(LorvinoCefHost),
			new PropertyMetadata(OnBrowserUrlChanged));

		public string BrowserUrl
		{
			get => (string) GetValue(BrowserUrlProperty);
			set => SetValue(BrowserUrlProperty, value);
		}

		private static void OnBrowserUrlChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			if (!(d is LorvinoCefHost target))
				return;

			var lorvinoCefWebBrowser = target.LorvinoCefBrowser;
			if (lorvinoCefWebBrowser == null)
				return;

			lorvinoCefWebBrowser.NavigateTo(e.NewValue as string);
		}

		public LorvinoCefWebBrowser LorvinoCefBrowser
		{
			// The cast throws if Child holds any other control type.
			get => (LorvinoCefWebBrowser)Child;
			set
			{
				Child = value;
				if (BrowserUrl != null && value != null)
				{
					value.NavigateTo(BrowserUrl);
				}
			}
		}
	}
}
