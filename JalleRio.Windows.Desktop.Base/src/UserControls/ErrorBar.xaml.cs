/*
 * Code-behind for a WPF error bar that exposes two bindable dependency properties, HasError
 * (default false) and ErrorMessage (default null). The CLR properties only wrap GetValue and
 * SetValue. Bindings set the dependency properties directly, so logic added to these setters would
 * not run for bound changes.
 */
using System.Windows;
using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.UserControls
{
    /// <summary>
    /// Interaction logic for ErrorBar.xaml
    /// </summary>
    public partial class ErrorBar : UserControl
    {
        /// <summary>
        /// Registered under the name of the HasError wrapper so XAML bindings resolve to this
        /// property.
        /// </summary>
        public static readonly DependencyProperty HasErrorProperty = DependencyProperty.Register(
            nameof(HasError), typeof (bool), typeof (ErrorBar), new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty ErrorMessageProperty = DependencyProperty.Register(
            nameof(ErrorMessage), typeof (string), typeof (ErrorBar), new PropertyMetadata(default(string)));

        public ErrorBar()
        {
            InitializeComponent();
        }

        public bool HasError
        {
            get { return (bool) GetValue(HasErrorProperty); }
            set { SetValue(HasErrorProperty, value); }
        }

        public string ErrorMessage
        {
            get { return (string) GetValue(ErrorMessageProperty); }
            set { SetValue(ErrorMessageProperty, value); }
        }
    }
}
