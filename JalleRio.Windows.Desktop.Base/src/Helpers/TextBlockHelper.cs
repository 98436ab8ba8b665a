/*
 * Turns strings with link markup of the form [a href='uri']text[/a] into TextBlock inlines, and
 * shortens text with an ellipsis to fit a pixel width. Two attached properties feed
 * SetInlineExpression, which clears the TextBlock, splits the string with the shared regex in
 * GetInlines and wires each Hyperlink to one of two click handlers: TextWithLink starts http,
 * https and mailto links as a process, while TextWithAppOpenLink hands the URI to
 * IOtherProductLauncher. The trimming methods flatten line breaks with ReplaceAnyNewLines and
 * measure each candidate with MeasureTextWidth until it fits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Navigation;
using Caliburn.Micro;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Desktop.Interfaces;

namespace JalleRio.Windows.Desktop.Helpers
{
	public static class TextBlockHelper
	{
		/// <summary>
		/// Three characters long; both trim methods rely on that length when they place the
		/// ellipsis and step around it.
		/// </summary>
		public const string Ellipsis = "...";

		/// <summary>
		/// The href runs up to the next single quote, so it cannot contain one; the text part is
		/// lazy, so two links in one string match separately rather than as one span.
		/// </summary>
		private static System.Text.RegularExpressions.Regex regexTextWithLink = new System.Text.RegularExpressions.Regex(@"\[a\s+href='(?<link>[^']+)'\](?<text>.*?)\[/a\]", System.Text.RegularExpressions.RegexOptions.Compiled);
		public static readonly System.Windows.DependencyProperty TextWithAppOpenLinkProperty = System.Windows.DependencyProperty.RegisterAttached("TextWithAppOpenLink", typeof(string), typeof(TextBlockHelper), new System.Windows.PropertyMetadata(string.Empty, new System.Windows.PropertyChangedCallback(OnTextWithAppOpenLinkChanged)));
		public static readonly System.Windows.DependencyProperty TextWithLinkProperty = System.Windows.DependencyProperty.RegisterAttached("TextWithLink", typeof(string), typeof(TextBlockHelper), new System.Windows.PropertyMetadata(string.Empty, new System.Windows.PropertyChangedCallback(OnTextWithLinkChanged)));
		public static string GetTextWithAppOpenLink(System.Windows.DependencyObject obj)
		{
			return ((string)(obj.GetValue(TextBlockHelper.TextWithAppOpenLinkProperty)));
		}
		public static string GetTextWithLink(System.Windows.DependencyObject obj)
		{
			return ((string)(obj.GetValue(TextBlockHelper.TextWithLinkProperty)));
		}
		public static double MeasureTextWidth(string textToMeasure, System.Windows.Media.Typeface typeface, double fontSize, System.Windows.Media.Brush brush)
		{
			System.Windows.Media.FormattedText textMeasure = new System.Windows.Media.FormattedText(textToMeasure, System.Globalization.CultureInfo.CurrentUICulture, System.Windows.FlowDirection.LeftToRight, typeface, fontSize, brush);
			return textMeasure.Width;
		}
		/// <summary>
		/// Emits text and links in source order, with index marking the end of the last match so
		/// gaps become Runs. Example: "See [a href='...']here[/a] now" with an absolute href gives
		/// Run "See ", Hyperlink "here" and Run " now".
		/// </summary>
		private static System.Windows.Documents.Inline[] GetInlines(string expression, System.Windows.Navigation.RequestNavigateEventHandler linkRequestHandler)
		{
			int index = 0;
			System.Collections.Generic.List<System.Windows.Documents.Inline> inlines = new System.Collections.Generic.List<System.Windows.Documents.Inline>();
			foreach (System.Text.RegularExpressions.Match match in TextBlockHelper.regexTextWithLink.Matches(expression))
			{
				System.Text.RegularExpressions.Group matchedGroup = match.Groups[0];
				int matchIndex = matchedGroup.Index;
				if (matchIndex > index)
				{
					System.Windows.Documents.Run leadingText = new System.Windows.Documents.Run(expression.Substring(index, (matchIndex - index)));
					inlines.Add(leadingText);
				}
				index = (matchIndex + matchedGroup.Value.Length);
				string href = match.Groups["link"].Value;
				string text = match.Groups["text"].Value;
				System.Windows.Documents.Hyperlink link = new System.Windows.Documents.Hyperlink();
				// The Uri constructor throws for a relative or malformed href.
				link.NavigateUri = new System.Uri(href);
				link.Inlines.Add(text);
				link.RequestNavigate += linkRequestHandler;
				inlines.Add(link);
			}
			if ((expression.Length > index))
			{
				System.Windows.Documents.Run trailingText = new System.Windows.Documents.Run(expression.Substring(index, (expression.Length - index)));
				inlines.Add(trailingText);
			}
			return inlines.ToArray();
		}
		private static void AppOpenHyperlinkRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
		{
			try
			{
				// Resolved from the Caliburn.Micro container on every click; any failure to
				// resolve or launch is swallowed by the empty catch.
				JalleRio.Windows.Desktop.Interfaces.IOtherProductLauncher otherProductLauncher = Caliburn.Micro.IoC.Get<JalleRio.Windows.Desktop.Interfaces.IOtherProductLauncher>();
				otherProductLauncher.OpenOtherAppOrWebDashboard(e.Uri.ToString());
			}
			catch
			{
			}
		}
		private static void HyperlinkRequestNavigate(object sender, System.Windows.Navigation.RequestNavigateEventArgs e)
		{
			try
			{
				// Other schemes and relative URIs are ignored, so only absolute http, https and
				// mailto links reach Process.Start.
				if (!TextBlockHelper.IsBrowsableLink(e.Uri))
				{
					return;
				}
				string navigateUriString = e.Uri.ToString();
				System.Diagnostics.Process.Start(navigateUriString);
				System.Windows.Documents.Hyperlink hyperlink = (sender as System.Windows.Documents.Hyperlink);
				if ((hyperlink != null))
				{
					// Reports the click only after the process has started; a DataContext that
					// does not implement ILinkRequestFunctionality gets no report.
					if ((hyperlink.DataContext as JalleRio.Windows.Core.Interfaces.ILinkRequestFunctionality) is JalleRio.Windows.Core.Interfaces.ILinkRequestFunctionality loggingFunctionality)
					{
						loggingFunctionality.LinkRequested(navigateUriString);
					}
				}
			}
			catch
			{
			}
		}
		private static bool IsBrowsableLink(System.Uri uri)
		{
			return uri != null
				&& uri.IsAbsoluteUri
				&& (uri.Scheme == System.Uri.UriSchemeHttp
					|| uri.Scheme == System.Uri.UriSchemeHttps
					|| uri.Scheme == System.Uri.UriSchemeMailto);
		}
		private static void OnTextWithAppOpenLinkChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			System.Windows.Controls.TextBlock textBlock = (d as System.Windows.Controls.TextBlock);
			if ((textBlock != null))
			{
				TextBlockHelper.SetInlineExpression(textBlock, (e.NewValue as string), true);
			}
		}
		private static void OnTextWithLinkChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
			System.Windows.Controls.TextBlock textBlock = (d as System.Windows.Controls.TextBlock);
			if ((textBlock != null))
			{
				TextBlockHelper.SetInlineExpression(textBlock, (e.NewValue as string));
			}
		}
		public static string ReplaceAnyNewLines(string text, string replacement)
		{
			// \r\n is replaced first so a Windows line break counts once, not twice: "a\r\nb\rc"
			// with " " becomes "a b c".
			return text.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", replacement);
		}
		public static void SetInlineExpression(System.Windows.Controls.TextBlock textBlock, string value, bool openLinkAsLorvinoApp = false)
		{
			System.Windows.Navigation.RequestNavigateEventHandler linkRequestHandler = openLinkAsLorvinoApp
				? new System.Windows.Navigation.RequestNavigateEventHandler(TextBlockHelper.AppOpenHyperlinkRequestNavigate)
				: new System.Windows.Navigation.RequestNavigateEventHandler(TextBlockHelper.HyperlinkRequestNavigate);

			// Detaches the handler chosen for this call from the current Hyperlinks before they
			// are cleared.
			foreach (System.Windows.Documents.Inline inline in textBlock.Inlines)
			{
				System.Windows.Documents.Hyperlink link = (inline as System.Windows.Documents.Hyperlink);
				if (link != null)
				{
					link.RequestNavigate -= linkRequestHandler;
				}
			}
			textBlock.Inlines.Clear();
			// Null or empty leaves the TextBlock with no inlines.
			if (string.IsNullOrEmpty(value))
			{
				return;
			}
			System.Windows.Documents.Inline[] parsedInlines = TextBlockHelper.GetInlines(value, linkRequestHandler);
			if ((parsedInlines.Length == 0))
			{
				return;
			}
			textBlock.Inlines.AddRange(parsedInlines);
		}
		public static void SetTextWithAppOpenLink(System.Windows.DependencyObject obj, string value)
		{
			obj.SetValue(TextBlockHelper.TextWithAppOpenLinkProperty, value);
		}
		public static void SetTextWithLink(System.Windows.DependencyObject obj, string value)
		{
			obj.SetValue(TextBlockHelper.TextWithLinkProperty, value);
		}
		/// <summary>
		/// Keeps both ends and replaces the middle with the ellipsis. Blank text or a non-positive
		/// width is returned untouched, and text that measures under width is returned with its
		/// line breaks flattened.
		/// </summary>
		public static string TrimTextFromInsideIfNeeded(string text, double width, System.Windows.Media.Typeface typeface, double fontSize, System.Windows.Media.Brush brush)
		{
			if (string.IsNullOrWhiteSpace(text))
			{
				return text;
			}
			if (width <= 0)
			{
				return text;
			}
			text = TextBlockHelper.ReplaceAnyNewLines(text, " ");
			if (TextBlockHelper.MeasureTextWidth(text, typeface, fontSize, brush) < width)
			{
				return text;
			}
			System.Text.StringBuilder trimmedStringBuilder = new System.Text.StringBuilder(text, (text.Length + 3));
			// Example: "abcdefgh" (8 characters) gives trimIndex 4, so 'e' is replaced and the
			// builder holds "abcd...fgh"; trimIndexLeft 3 points at 'd' and trimIndexRight 7 at
			// 'f', the first character after the ellipsis.
			int trimIndex = (text.Length / 2);
			trimmedStringBuilder.Remove(trimIndex, 1);
			trimmedStringBuilder.Insert(trimIndex, TextBlockHelper.Ellipsis);
			int trimIndexLeft = (trimIndex - 1);
			int trimIndexRight = (trimIndex + 3);
			// Each pass removes one character left of the ellipsis and then one right of it,
			// moving trimIndexRight down after a left removal: "abcd...fgh" becomes "abc...gh",
			// then "ab...h". A width exactly equal to the limit counts as fitting here, while the
			// first check required strictly less.
			while (TextBlockHelper.MeasureTextWidth(trimmedStringBuilder.ToString(), typeface, fontSize, brush) > width)
			{
				// Nothing remains on either side, so the result is the bare ellipsis even if it is
				// still wider than width.
				if (trimIndexLeft < 0 && trimmedStringBuilder.Length <= trimIndexRight)
				{
					break;
				}
				if (trimIndexLeft >= 0)
				{
					trimmedStringBuilder.Remove(trimIndexLeft, 1);
					trimIndexLeft--;
					trimIndexRight--;
				}
				if ((trimmedStringBuilder.Length > trimIndexRight))
				{
					trimmedStringBuilder.Remove(trimIndexRight, 1);
				}
			}
			return trimmedStringBuilder.ToString();
		}
		/// <summary>
		/// Keeps the start and cuts from the end. The loop runs while the measured width is at
		/// least width and the builder is not three characters long, so with a width of zero or
		/// less any text whose length is not three ends as "...".
		/// </summary>
		public static string TrimTextFromTheEndIfNeeded(string text, double width, System.Windows.Media.Typeface typeface, double fontSize, System.Windows.Media.Brush brush)
		{
			bool ellipsisAdded = false;
			if (string.IsNullOrWhiteSpace(text))
			{
				return text;
			}
			text = TextBlockHelper.ReplaceAnyNewLines(text, " ");
			System.Text.StringBuilder trimmedText = new System.Text.StringBuilder(text);
			string displayedText = text;
			while (((TextBlockHelper.MeasureTextWidth(displayedText, typeface, fontSize, brush) >= width) && (trimmedText.Length != TextBlockHelper.Ellipsis.Length)))
			{
				if (!ellipsisAdded)
				{
					// First pass only: Math.Max keeps the removal index at zero for a
					// one-character text, then the ellipsis is appended once.
					trimmedText.Remove(System.Math.Max((trimmedText.Length - 2), 0), 1);
					trimmedText.Append(TextBlockHelper.Ellipsis);
					ellipsisAdded = true;
				}
				else
				{
					// Later passes remove the character just before the ellipsis.
					trimmedText.Remove(((trimmedText.Length - TextBlockHelper.Ellipsis.Length)
								- 1), 1);
				}
				displayedText = trimmedText.ToString();
			}
			return displayedText;
		}

	}
}
