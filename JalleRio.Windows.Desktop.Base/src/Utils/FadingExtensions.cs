/*
 * Registers a WPF attached boolean property, IsFadedOut, that defaults to false and can be set on
 * any DependencyObject through GetIsFadedOut and SetIsFadedOut. Nothing in this class acts on the
 * value.
 */
using System.Windows;

namespace JalleRio.Windows.Desktop.Utils
{
    public static class FadingExtensions
    {
        public static readonly DependencyProperty IsFadedOutProperty =
            DependencyProperty.RegisterAttached("IsFadedOut",
                                                typeof(bool),
                                                typeof(FadingExtensions),
                                                new UIPropertyMetadata(false));

        public static bool GetIsFadedOut(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFadedOutProperty);
        }

        public static void SetIsFadedOut(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFadedOutProperty, value);
        }
    }
}
