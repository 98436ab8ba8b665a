namespace JalleRio.Windows.Desktop.Utils.Converters
{
    using System;
    using System.Windows;

    /// <summary>
    /// Converts a (a nullable) Thickness value to a double value represented by the summarized thickness, depending
    /// on the setting of the <see cref="AddTop"/>, <see cref="AddBottom"/>, <see cref="AddLeft"/> and <see cref="AddRight"/>
    /// variables.
    /// </summary>
    public class ThicknessToDoubleConverter : System.Windows.Data.IValueConverter
    {
        public bool AddTop { get; set; }

        public bool AddLeft { get; set; }

        public bool AddBottom { get; set; }

        public bool AddRight { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double result = 0.0;
            // Anything that is not a Thickness gives 0. The enabled sides are summed; for example,
            // Top 4 and Bottom 6 with AddTop and AddBottom set give 10.
            var thickness = value as Thickness?;
            if (thickness != null)
            {
                if (this.AddTop)
                {
                    result = result + thickness.Value.Top;
                }

                if (this.AddLeft)
                {
                    result = result + thickness.Value.Left;
                }

                if (this.AddBottom)
                {
                    result = result + thickness.Value.Bottom;
                }

                if (this.AddRight)
                {
                    result = result + thickness.Value.Right;
                }
            }

            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
