/*
 * Button subclass that adds a CrossSize dependency property of type double, default 10, with no
 * change callback; only the value is stored.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.UserControls
{
	public class CloseButton : Button
	{
		public static readonly DependencyProperty CrossSizeProperty =
			DependencyProperty.Register(
				nameof(CrossSize),
				typeof(double),
				typeof(CloseButton),
				new PropertyMetadata(10d));

		public double CrossSize
		{
			get => (double)GetValue(CrossSizeProperty);
			set => SetValue(CrossSizeProperty, value);
		}
	}
}
