/*
 * Centers a popup horizontally over a control by returning half the difference of their widths.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace JalleRio.Windows.Desktop.Utils.Converters
{
	public class PopupHorizontalAlignConverter : IMultiValueConverter
	{
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			try
			{
				var controlWidth = double.Parse(values[0].ToString());
				var popupWidth = double.Parse(values[1].ToString());

				// Example: a control 200 wide and a popup 120 wide give 40; a wider popup gives a
				// negative offset.
				return (controlWidth - popupWidth) / 2;
			}
			catch
			{
				// Missing, null or non-numeric inputs give 0 instead of an exception.
				return 0;
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Backward conversion is not supported");
		}
	}
}
