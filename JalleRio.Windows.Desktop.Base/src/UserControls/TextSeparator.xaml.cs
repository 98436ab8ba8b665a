/*
 * Exposes separator text, a text style and a border brush as dependency properties for the markup
 * to bind to. Besides that, the constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace JalleRio.Windows.Desktop.UserControls
{
    public partial class TextSeparator : UserControl
    {
        /// <summary>
        /// Registered without metadata, so the text defaults to null until it is set.
        /// </summary>
        public static readonly DependencyProperty SeparatorTextProperty = DependencyProperty.Register(
            nameof(SeparatorText),
            typeof(string),
            typeof(TextSeparator)
        );

        /// <summary>
        /// Also has no default, so no style is applied until one is supplied.
        /// </summary>
        public static readonly DependencyProperty SeparatorTextStyleProperty = DependencyProperty.Register(
            nameof(SeparatorTextStyle),
            typeof(Style),
            typeof(TextSeparator)
        );

        /// <summary>
        /// Defaults to null, which means the border has no brush until a value is given.
        /// </summary>
        public static readonly DependencyProperty SeparatorBorderBrushProperty = DependencyProperty.Register(
            nameof(SeparatorBorderBrush),
            typeof(Brush),
            typeof(TextSeparator)
        );

        public string SeparatorText
        {
            get => (string) GetValue(SeparatorTextProperty);
            set => SetValue(SeparatorTextProperty, value);
        }

        public Style SeparatorTextStyle
        {
            get => (Style) GetValue(SeparatorTextStyleProperty);
            set => SetValue(SeparatorTextStyleProperty, value);
        }

        public Brush SeparatorBorderBrush
        {
            get => (Brush) GetValue(SeparatorBorderBrushProperty);
            set => SetValue(SeparatorBorderBrushProperty, value);
        }

        public TextSeparator()
        {
            InitializeComponent();
        }
    }
}
