/*
 * Records which button closed the dialog in Result, and whether the keyboard was used. OK and
 * Fallback check whether the most recent input came from a keyboard, while Cancel always records
 * true. IsDialogClosedUsingTheKeyboard is a dependency property whose CLR setter also raises
 * INotifyPropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using JalleRio.Windows.Core.Models.Enums;

namespace JalleRio.Windows.Desktop.UserControls
{
    public partial class ModernDialog : INotifyPropertyChanged
    {
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(nameof(Result), typeof(CommonUserAction), typeof(ModernDialog));

        public static readonly DependencyProperty IsDialogClosedUsingTheKeyboardProperty =
            DependencyProperty.Register(
                nameof(IsDialogClosedUsingTheKeyboard),
                typeof(bool),
                typeof(ModernDialog));

        public CommonUserAction Result
        {
            get => (CommonUserAction) GetValue(ResultProperty);
            set => SetValue(ResultProperty, value);
        }

        public bool IsDialogClosedUsingTheKeyboard
        {
            get => (bool) GetValue(IsDialogClosedUsingTheKeyboardProperty);
            // PropertyChanged fires only when the value is set through this setter. A call to
            // SetValue from elsewhere does not raise it.
            set
            {
                SetValue(IsDialogClosedUsingTheKeyboardProperty, value);
                OnPropertyChanged(nameof(IsDialogClosedUsingTheKeyboard));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public ModernDialog()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            SetIsDialogClosedUsingTheKeyboard();
            Result = CommonUserAction.Default;
        }

        private void FallbackButton_Click(object sender, RoutedEventArgs e)
        {
            SetIsDialogClosedUsingTheKeyboard();
            Result = CommonUserAction.Fallback;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel records a keyboard close no matter which input device was actually used.
            IsDialogClosedUsingTheKeyboard = true;
            Result = CommonUserAction.Cancel;
        }

        private void SetIsDialogClosedUsingTheKeyboard()
        {
            // A mouse click on the button gives false, and activating it from the keyboard gives
            // true.
            IsDialogClosedUsingTheKeyboard = InputManager.Current.MostRecentInputDevice is KeyboardDevice;
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
