/*
 * Turns a bound Uri into a frozen BitmapImage that is fully decoded when it is created. Relative
 * Uris pass through unchanged, and load failures give UnsetValue.
 */
namespace JalleRio.Windows.Desktop.Utils.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using System.Windows.Media.Imaging;

    public class ImageCacheConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Null keeps BitmapImage's default creation options; a subclass can set it, for example to
        /// bypass the image cache.
        /// </summary>
        protected BitmapCreateOptions? bitmapCreateOptions;

        public ImageCacheConverter()
        {
            this.bitmapCreateOptions = null;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var uri = value as Uri;
            if (uri == null)
            {
                // Strings and any other non-Uri values end here; only Uri instances are converted.
                return DependencyProperty.UnsetValue;
            }

            if ((uri != null) && !uri.IsAbsoluteUri)
            {
                // Left for the binding target to resolve, as this converter has no base URI to
                // resolve it against.
                return uri;
            }

            try
            {
                var bitmap = new BitmapImage();
                bitmap.BeginInit();
                // OnLoad reads the whole image during EndInit, so the source file can be replaced
                // or deleted afterwards.
                bitmap.CacheOption = BitmapCacheOption.OnLoad;
                bitmap.UriSource = uri;
                if (this.bitmapCreateOptions.HasValue)
                {
                    bitmap.CreateOptions = this.bitmapCreateOptions.Value;
                }

                bitmap.EndInit();
                if (bitmap.CanFreeze)
                {
                    // Freezing makes the bitmap read-only and usable from other threads.
                    bitmap.Freeze();
                }

                return bitmap;
            }
            catch
            {
                return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
