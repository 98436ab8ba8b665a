/*
 * A MenuItem that adds a HoverIcon dependency property holding an Image. The class only stores the
 * value, with no metadata or change callback, so any use of the icon must come from elsewhere.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.UserControls
{
    public class MenuItemWithHoverIcon : MenuItem
    {
        public static readonly DependencyProperty HoverIconProperty
            = DependencyProperty.Register(nameof(HoverIcon), typeof(Image), typeof(MenuItemWithHoverIcon));

        public MenuItemWithHoverIcon()
        {
        }

        public Image HoverIcon
        {
            get { return (Image)GetValue(HoverIconProperty); }
            set { SetValue(HoverIconProperty, value); }
        }
    }
}
