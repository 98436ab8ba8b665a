/*
 * Code-behind for a card control: the constructor loads its XAML through InitializeComponent.
 * ImageSource and Subtitle are dependency properties registered without metadata, so both default
 * to null and have no change callbacks.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JalleRio.Windows.Desktop.UserControls
{
	public partial class InAppMessagingLorvinoCard : UserControl
	{
		public static readonly DependencyProperty ImageSourceProperty =
			DependencyProperty.Register(
				nameof(ImageSource),
				typeof(ImageSource),
				typeof(InAppMessagingLorvinoCard));

		public static readonly DependencyProperty SubtitleProperty =
			DependencyProperty.Register(
				nameof(Subtitle),
				typeof(string),
				typeof(InAppMessagingLorvinoCard));

		public InAppMessagingLorvinoCard()
		{
			InitializeComponent();
		}

		public ImageSource ImageSource
		{
			get => (ImageSource)GetValue(ImageSourceProperty);
			set => SetValue(ImageSourceProperty, value);
		}

		public string Subtitle
		{
			get => (string)GetValue(SubtitleProperty);
			set => SetValue(SubtitleProperty, value);
		}
	}
}
