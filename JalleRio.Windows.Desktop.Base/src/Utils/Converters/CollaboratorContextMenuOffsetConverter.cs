using System;
using System.Globalization;
using System.Windows.Data;

namespace JalleRio.Windows.Desktop.Utils.Converters
{
	public class CollaboratorContextMenuOffsetConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Example: a value of 100 gives -125. A non-double value throws when it is cast.
			return -(double)value - 25; // up-right-corner minus popup height minus half of the avatar image size, to get the left-bottom offset
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
