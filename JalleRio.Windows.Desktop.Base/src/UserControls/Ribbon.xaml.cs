/*
 * Declares the bindable properties used by a ribbon bar's markup: whether the bar shows, its
 * message, an optional button with text and an action name, a close button and an icon. None of
 * these properties has a change callback, so the markup reacts to them through bindings alone. An
 * attached flag, IsSurroundingColorDark, can also be set on any element.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.UserControls
{
    public partial class Ribbon : UserControl
    {
        /// <summary>
        /// The defaults hide the bar, both buttons and all text until a binding or setter supplies
        /// values.
        /// </summary>
        public static readonly DependencyProperty IsRibbonVisibleProperty = DependencyProperty.Register(
                nameof(IsRibbonVisible), typeof(bool), typeof(Ribbon), new PropertyMetadata(false));

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
                nameof(Message), typeof(string), typeof(Ribbon), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsButtonVisibleProperty = DependencyProperty.Register(
                nameof(IsButtonVisible), typeof(bool), typeof(Ribbon), new PropertyMetadata(false));

        public static readonly DependencyProperty ButtonTextProperty = DependencyProperty.Register(
                nameof(ButtonText), typeof(string), typeof(Ribbon), new PropertyMetadata(string.Empty));

        /// <summary>
        /// Stored as a plain string; no code in this class reads or interprets it.
        /// </summary>
        public static readonly DependencyProperty ButtonCaliburnActionProperty = DependencyProperty.Register(
                nameof(ButtonCaliburnAction), typeof(string), typeof(Ribbon), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsCloseButtonVisibleProperty = DependencyProperty.Register(
                nameof(IsCloseButtonVisible), typeof(bool), typeof(Ribbon), new PropertyMetadata(false));

        /// <summary>
        /// The icon is a FrameworkElement with a null default. A WPF element can have only one
        /// parent, so a single icon instance cannot appear in two ribbons at once.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
                nameof(Icon), typeof(FrameworkElement), typeof(Ribbon), new UIPropertyMetadata(null));

        public Ribbon()
        {
            InitializeComponent();
        }

        public bool IsRibbonVisible
        {
            get { return (bool)GetValue(IsRibbonVisibleProperty); }
            set { SetValue(IsRibbonVisibleProperty, value); }
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        public bool IsButtonVisible
        {
            get { return (bool)GetValue(IsButtonVisibleProperty); }
            set { SetValue(IsButtonVisibleProperty, value); }
        }

        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        public string ButtonCaliburnAction
        {
            get { return (string)GetValue(ButtonCaliburnActionProperty); }
            set { SetValue(ButtonCaliburnActionProperty, value); }
        }

        public bool IsCloseButtonVisible
        {
            get { return (bool)GetValue(IsCloseButtonVisibleProperty); }
            set { SetValue(IsCloseButtonVisibleProperty, value); }
        }

        public FrameworkElement Icon
        {
            get { return (FrameworkElement)GetValue(IconProperty); }
            set { SetValue(IconProperty, value); }
        }

        /// <summary>
        /// The static Get and Set pair lets markup use the attached-property syntax
        /// Ribbon.IsSurroundingColorDark.
        /// </summary>
        public static bool GetIsSurroundingColorDark(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsSurroundingColorDarkProperty);
        }

        public static void SetIsSurroundingColorDark(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSurroundingColorDarkProperty, value);
        }

        /// <summary>
        /// Registered without metadata, so the default is false and no callback runs when the value
        /// changes.
        /// </summary>
        public static readonly DependencyProperty IsSurroundingColorDarkProperty =
            DependencyProperty.RegisterAttached("IsSurroundingColorDark", typeof(bool), typeof(Ribbon));
    }
}
