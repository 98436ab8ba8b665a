/*
 * Code-behind for a conflict dialog control that shows a title, a question, local and online
 * modification texts, and four resolution buttons. Each click handler first records the clicked
 * button's IsDefaulted value in IsDialogClosedUsingTheKeyboard and then sets Result to the
 * matching CoreConflictResolutionStrategy. Only the Result setter raises PropertyChanged, so a
 * listener that reacts to Result can read both values together.
 */
using NorbeTia.Models;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace NorbeTia.Views.Dialogs
{
    public partial class ConflictDialog : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Set by the click handlers. The dialog only records the choice and never closes itself;
        /// each choice raises PropertyChanged, even one equal to the default Cancel, so the host
        /// hands it on at once.
        /// </summary>
        public static readonly DependencyProperty ResultProperty =
            DependencyProperty.Register(nameof(Result), typeof(CoreConflictResolutionStrategy), typeof(ConflictDialog));

        /// <summary>
        /// Copies the IsDefaulted state of the clicked button; it has no PropertyChanged of its own
        /// and is read when Result changes.
        /// </summary>
        public static readonly DependencyProperty IsDialogClosedUsingTheKeyboardProperty =
            DependencyProperty.Register(nameof(IsDialogClosedUsingTheKeyboard), typeof(bool), typeof(ConflictDialog));

        /// <summary>
        /// Display properties registered without metadata: the strings stay null and IsLocalNewer
        /// stays false until the host sets them.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(nameof(Title), typeof(string), typeof(ConflictDialog));

        public static readonly DependencyProperty QuestionProperty =
            DependencyProperty.Register(nameof(Question), typeof(string), typeof(ConflictDialog));

        public static readonly DependencyProperty LocalModificationTextProperty =
            DependencyProperty.Register(nameof(LocalModificationText), typeof(string), typeof(ConflictDialog));

        public static readonly DependencyProperty OnlineModificationTextProperty =
            DependencyProperty.Register(nameof(OnlineModificationText), typeof(string), typeof(ConflictDialog));

        public static readonly DependencyProperty IsLocalNewerProperty =
            DependencyProperty.Register(nameof(IsLocalNewer), typeof(bool), typeof(ConflictDialog));

        /// <summary>
        /// SetValue runs before the event, so a listener reading Result from the handler sees the
        /// new value. Values set through a binding or SetValue do not pass through this setter and
        /// raise no PropertyChanged.
        /// </summary>
        public CoreConflictResolutionStrategy Result
        {
            get { return (CoreConflictResolutionStrategy)GetValue(ResultProperty); }
            set
            {
                SetValue(ResultProperty, value);
                OnPropertyChanged();
            }
        }

        public bool IsDialogClosedUsingTheKeyboard
        {
            get { return (bool)GetValue(IsDialogClosedUsingTheKeyboardProperty); }
            set { SetValue(IsDialogClosedUsingTheKeyboardProperty, value); }
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Question
        {
            get { return (string)GetValue(QuestionProperty); }
            set { SetValue(QuestionProperty, value); }
        }

        public string LocalModificationText
        {
            get { return (string)GetValue(LocalModificationTextProperty); }
            set { SetValue(LocalModificationTextProperty, value); }
        }

        public string OnlineModificationText
        {
            get { return (string)GetValue(OnlineModificationTextProperty); }
            set { SetValue(OnlineModificationTextProperty, value); }
        }

        public bool IsLocalNewer
        {
            get { return (bool)GetValue(IsLocalNewerProperty); }
            set { SetValue(IsLocalNewerProperty, value); }
        }

        public ConflictDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// All four handlers set the keyboard flag before Result, so the flag is already current
        /// when the Result change is announced.
        /// </summary>
        private void BothButton_Click(object sender, RoutedEventArgs e)
        {
            SetIsDialogClosedUsingTheKeyboard(e);
            Result = CoreConflictResolutionStrategy.KeepBoth;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            SetIsDialogClosedUsingTheKeyboard(e);
            Result = CoreConflictResolutionStrategy.Cancel;
        }

        private void KeepOfflineButton_Click(object sender, RoutedEventArgs e)
        {
            SetIsDialogClosedUsingTheKeyboard(e);
            Result = CoreConflictResolutionStrategy.KeepOfflineVersion;
        }

        private void KeepOnlineButton_Click(object sender, RoutedEventArgs e)
        {
            SetIsDialogClosedUsingTheKeyboard(e);
            Result = CoreConflictResolutionStrategy.KeepOnlineVersion;
        }

        /// <summary>
        /// Expects the event's OriginalSource to be a Button; any other source throws
        /// InvalidCastException in the cast.
        /// </summary>
        private void SetIsDialogClosedUsingTheKeyboard(RoutedEventArgs e)
        {
            var source = (Button) e.OriginalSource;
            IsDialogClosedUsingTheKeyboard = source.IsDefaulted;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in "Result" when this is called from that setter; with no
        /// subscribers, nothing is raised.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
