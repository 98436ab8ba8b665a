/*
 * Switches between a read-only text display (tbEditedText) and an editing text box
 * (tbEditableText), both declared in the markup. Setting IsEdit to true on an editable control
 * copies EditedText into the box, shows it, focuses it and selects all of its text. Return, Tab or
 * losing focus commits through Save, which keeps the old displayed text in PreviousText, stores
 * the typed text in EditedText and raises TextUpdated. Escape goes back to the display without
 * saving and raises RenameClosedByPressingEscape.
 */
using System.Windows;
using System.Windows.Input;
using JalleRio.Windows.Core.Interfaces;

namespace JalleRio.Windows.Desktop.UserControls
{
    public partial class EditableText
    {
        public static readonly DependencyProperty TextTrimmingProperty = DependencyProperty.Register(
            nameof(TextTrimming),
            typeof(TextTrimming),
            typeof(EditableText)
        );

        public static readonly DependencyProperty EditedTextProperty = DependencyProperty.Register(
            nameof(EditedText),
            typeof(string),
            typeof(EditableText)
        );

        public static readonly DependencyProperty PreviousTextProperty = DependencyProperty.Register(
            nameof(PreviousText),
            typeof(string),
            typeof(EditableText)
        );

        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register(
            nameof(IsEditable),
            typeof(bool),
            typeof(EditableText)
        );

        /// <summary>
        /// IsEdit is the trigger for editing, and only a change to true starts an edit session.
        /// Setting it back to false runs the callback, which returns without doing anything.
        /// </summary>
        public static readonly DependencyProperty IsEditProperty = DependencyProperty.Register(
            nameof(IsEdit),
            typeof(bool),
            typeof(EditableText),
            new PropertyMetadata(OnIsEditChanged)
        );

        public static readonly DependencyProperty IsTextBoxFocusedProperty = DependencyProperty.Register(
            nameof(IsTextBoxFocused),
            typeof(bool),
            typeof(EditableText)
        );


        /// <summary>
        /// True from the moment OnIsEditChanged opens the box until the next UpdateControlsState.
        /// It is the guard that keeps the lost-focus handler from saving again after a key has
        /// already committed or cancelled.
        /// </summary>
        public bool IsEditing { get; private set; }

        public TextTrimming TextTrimming
        {
            get => (TextTrimming) GetValue(TextTrimmingProperty);
            set => SetValue(TextTrimmingProperty, value);
        }

        public string EditedText
        {
            get => (string) GetValue(EditedTextProperty);
            set => SetValue(EditedTextProperty, value);
        }

        public string PreviousText
        {
            get => (string) GetValue(PreviousTextProperty);
            set => SetValue(PreviousTextProperty, value);
        }

        public bool IsEditable
        {
            get => (bool) GetValue(IsEditableProperty);
            set => SetValue(IsEditableProperty, value);
        }

        public bool IsEdit
        {
            get => (bool) GetValue(IsEditProperty);
            set => SetValue(IsEditProperty, value);
        }

        public bool IsTextBoxFocused
        {
            get => (bool) GetValue(IsTextBoxFocusedProperty);
            set => SetValue(IsTextBoxFocusedProperty, value);
        }

        public event RoutedEventHandler TextUpdated;
        public event RoutedEventHandler RenameClosedByPressingEscape;

        public EditableText()
        {
            InitializeComponent();
        }

        private static void OnIsEditChanged(
            DependencyObject d,
            DependencyPropertyChangedEventArgs e)
        {
            var self = (EditableText) d;

            // Both conditions must hold. A control that is not editable, or a change to false,
            // leaves the display as it is.
            if (!self.IsEditable || !((bool) e.NewValue)) return;

            self.IsEditing = true;
            // The box starts from EditedText, not from whatever the display block shows.
            self.tbEditableText.Text = self.EditedText;
            self.tbEditedText.Visibility = Visibility.Collapsed;
            self.tbEditableText.Visibility = Visibility.Visible;
            // Focus comes before SelectAll, so the first keystroke replaces the whole text.
            self.tbEditableText.Focus();
            self.tbEditableText.SelectAll();
        }

        private void tbEditableText_LostFocus(object sender, RoutedEventArgs e)
        {
            if (IsEditing) Save(false);

            UpdateControlsState();
        }

        /// <summary>
        /// With its default arguments it returns to display mode and clears IsEdit, which lets the
        /// next change to true open the editor again.
        /// </summary>
        private void UpdateControlsState(bool isEditing = false, bool isEdit = false)
        {
            SetTextState();
            IsEditing = isEditing;
            IsEdit = isEdit;
        }

        private void tbEditableText_KeyDown(object sender, KeyEventArgs e)
        {
            switch (e.Key)
            {
                case Key.Return:
                case Key.Tab:
                    Save(true);
                    UpdateControlsState();
                    break;

                case Key.Escape:
                    // IsEditing is cleared before the box is hidden, so tbEditableText_LostFocus
                    // skips Save and the typed text is dropped. IsEdit keeps its current value, so
                    // no change callback fires here.
                    UpdateControlsState(isEdit: IsEdit);
                    RaiseEvent(RenameClosedByPressingEscape);
                    break;
            }
        }

        private void SetTextState()
        {
            tbEditedText.Visibility = Visibility.Visible;
            tbEditableText.Visibility = Visibility.Collapsed;
        }

        private void Save(bool isEnterPressed)
        {
            // The old value is read from the display block, which still holds the text from before
            // this edit.
            PreviousText = tbEditedText.Text;
            EditedText = tbEditableText.Text;

            // The flag is recorded only when the DataContext implements IRenamable. It is true for
            // Return or Tab and false for a commit on lost focus.
            if (DataContext is IRenamable renamable)
                renamable.IsRenamedCloseByPressingEnter = isEnterPressed;

            RaiseEvent(TextUpdated);
        }

        /// <summary>
        /// The handler delegate is called directly, with bare RoutedEventArgs. Nothing is routed
        /// through the element tree.
        /// </summary>
        private void RaiseEvent(RoutedEventHandler eventHandler)
        {
            eventHandler?.Invoke(this, new RoutedEventArgs());
        }
    }
}
