/*
 * Pairs an image URI with a display width and height. It offers three 90 by 90 presets built from
 * CommonResources warning icons. Equality and hashing cover all three values.
 */
using System;

namespace JalleRio.Windows.Core.Models
{
    public class MessageBoxImage
    {
        public Uri ImageUri { get; }
        public double Width { get; }
        public double Height { get; }

        public MessageBoxImage(Uri imageUri, double width = 40, double height = 40)
        {
            ImageUri = imageUri;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// Each preset getter creates a new instance on every access, so compare presets with
        /// Equals rather than by reference.
        /// </summary>
        public static MessageBoxImage BlackExplanationMark => new MessageBoxImage(CommonResources.DialogWarningIcon, 90, 90);
        public static MessageBoxImage YellowExplanationMark => new MessageBoxImage(CommonResources.DialogWarningYellow, 90, 90);
        public static MessageBoxImage RedExplanationMark => new MessageBoxImage(CommonResources.DialogWarningRed, 90, 90);


        public override string ToString()
        {
            // Reading AbsoluteUri needs a non-null, absolute ImageUri; on a relative Uri it throws
            // InvalidOperationException.
            return $"{ImageUri.AbsoluteUri}_{Width}_{Height}";
        }

        public override bool Equals(object obj)
        {
            var other = obj as MessageBoxImage;
            if (other != null)
            {
                // Widths and heights must match exactly, and NaN matches NaN.
                return Equals(ImageUri, other.ImageUri) 
                       && (Width.Equals(other.Width) || Double.IsNaN(Width) && Double.IsNaN(other.Width)) 
                       && (Height.Equals(other.Height) || Double.IsNaN(Height) && Double.IsNaN(other.Height));
            }

            return false;
        }

        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }

}
