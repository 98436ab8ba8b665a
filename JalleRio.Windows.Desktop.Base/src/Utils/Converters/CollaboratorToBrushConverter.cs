/*
 * Turns a collaborator object into a frozen solid brush for one-way WPF bindings.
 * GetColorFromCollaborator accepts the two collaborator types and reads their name and email.
 * GetColorFromNameOrEmail hashes that text with the GetHash string extension into an index into a
 * fixed palette. Any other value gets the fallback color, and converting back throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;
using JalleRio.Windows.Common.Services.Models.Share;
using JalleRio.Windows.Core.Models;

namespace JalleRio.Windows.Desktop.Utils.Converters
{
    public class CollaboratorToBrushConverter : IValueConverter
    {
        /// <summary>
        /// The palette length is the modulus in GetColorFromNameOrEmail, so adding or removing
        /// entries changes which color every collaborator gets.
        /// </summary>
        private static Color[] CollaboratorColors = new[]
        {
            (Color) ColorConverter.ConvertFromString("#3181FF"),
            (Color) ColorConverter.ConvertFromString("#4CD3D1"),
            (Color) ColorConverter.ConvertFromString("#2EC986"),
            (Color) ColorConverter.ConvertFromString("#E28BC0"),
            (Color) ColorConverter.ConvertFromString("#FA6546"),
            (Color) ColorConverter.ConvertFromString("#A5577E"),
            (Color) ColorConverter.ConvertFromString("#EC2E53"),
            (Color) ColorConverter.ConvertFromString("#DFAB29")
        };
        private static Color FallbackColor = (Color) ColorConverter.ConvertFromString("#475262");

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var brush = new SolidColorBrush(GetColorFromCollaborator(value));
            // A frozen brush cannot be modified and can be shared across threads, which suits a
            // value returned from a binding.
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// Both known types take the same name-or-email path; anything else, including null, falls
        /// through to FallbackColor.
        /// </summary>
        private Color GetColorFromCollaborator(object value)
        {
            if (value is SimplePitchLorvinoCollaborator pitchCollaborator)
            {
                return GetColorFromNameOrEmail(pitchCollaborator.Name, pitchCollaborator.Email);
            }

            if (value is LorvinoCollaboratorItem collaborator)
            {
                return GetColorFromNameOrEmail(collaborator.Name, collaborator.Email);
            }

            return FallbackColor;
        }

        private Color GetColorFromNameOrEmail(string name, string email)
        {
            // The name is lowercased but the email is hashed as given. For the name "ab", GetHash
            // gives 97*31+98 = 3105, and 3105 % 8 = 1, so the second palette color is used.
            var colorIndex = Math.Abs((string.IsNullOrWhiteSpace(name) ? email : name.ToLower()).GetHash()) % CollaboratorColors.Length;
            return CollaboratorColors[colorIndex];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
