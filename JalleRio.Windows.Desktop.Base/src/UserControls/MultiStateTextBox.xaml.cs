/*
 * A TextBox that, while idle, shows FullText trimmed from the end or from the middle to fit
 * MaxWidth, and shows the full text for editing once IsEditing turns true. Enter, Tab or losing
 * focus commit a changed, non-blank edit: FullText is updated, an IRenamable DataContext is told
 * whether Enter closed the rename, and TextUpdated is raised. Escape restores the previous text
 * and raises RenameClosedByPressingEscape. Outside editing the box stays disabled, and it re-trims
 * whenever its parent resizes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Desktop.Helpers;

namespace JalleRio.Windows.Desktop.UserControls
{
    using JetBrains.Annotations;

    /// <summary>
    /// MultiStateTextBox
    /// </summary>
    public class MultiStateTextBox : TextBox
    {
        public event RoutedEventHandler TextUpdated;

        public event RoutedEventHandler RenameClosedByPressingEscape;

        /// <summary>
        /// Extra allowance taken off the usable width. Example: MaxWidth 200 with 4 + 4 padding
        /// leaves 200 - 8 - 7 = 185 for text.
        /// </summary>
        public const int MarginToRemoveWhenCalculatingTrimming = 7;

        public static readonly DependencyProperty IsTrimmingInsideTextProperty = DependencyProperty
            .Register(nameof(IsTrimmingInsideText),
                      typeof(bool),
                      typeof(MultiStateTextBox),
                      new PropertyMetadata(false, IsTrimmingInsideTextChanged));

        public static readonly DependencyProperty IsEditingProperty = DependencyProperty
            .Register(nameof(IsEditing),
                      typeof(bool),
                      typeof(MultiStateTextBox),
                      new PropertyMetadata(false, OnIsEditingChanged));

        /// <summary>
        /// The untrimmed value; Text holds only what is displayed.
        /// </summary>
        public static readonly DependencyProperty FullTextProperty = DependencyProperty
            .Register(nameof(FullText),
                      typeof(string),
                      typeof(MultiStateTextBox),
                      new PropertyMetadata(OnFullTextChanged));

        /// <summary>
        /// Parent whose SizeChanged re-trims the text. It is attached through a weak event, so the
        /// parent does not keep this box alive.
        /// </summary>
        private FrameworkElement container;

        /// <summary>
        /// FullText as it was when editing began. LeaveEditState restores it unless Save has
        /// replaced it.
        /// </summary>
        private string previousText;

        public bool IsTrimmingInsideText
        {
            get => (bool)GetValue(IsTrimmingInsideTextProperty);
            set => SetValue(IsTrimmingInsideTextProperty, value);
        }

        public bool IsEditing
        {
            get => (bool)GetValue(IsEditingProperty);
            set => SetValue(IsEditingProperty, value);
        }

        public string FullText
        {
            get => (string)GetValue(FullTextProperty);
            set => SetValue(FullTextProperty, value);
        }

        private static void IsTrimmingInsideTextChanged([NotNull] DependencyObject d, DependencyPropertyChangedEventArgs e)
            => ((MultiStateTextBox)d).UpdateTextToDisplay();

        /// <summary>
        /// True starts editing. False only disables the box; LeaveEditState, which sets false
        /// itself, also refreshes the text.
        /// </summary>
        private static void OnIsEditingChanged([NotNull] DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (MultiStateTextBox)d;
            if ((bool)e.NewValue)
            {
                control.EnterEditState();
            }
            else
            {
                control.IsEnabled = false;
            }
        }

        private static void OnFullTextChanged([NotNull] DependencyObject d, DependencyPropertyChangedEventArgs e)
            => ((MultiStateTextBox)d).UpdateTextToDisplay();

        /// <summary>
        /// Starts disabled; edit mode enables it.
        /// </summary>
        public MultiStateTextBox()
        {
            IsEnabled = false;
            IsEditing = false;
            Loaded += MultiStateTextBox_Loaded;
        }

        private void MultiStateTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            // Detached at once, so the setup below runs only on the first Loaded.
            Loaded -= MultiStateTextBox_Loaded;

            container = Parent as FrameworkElement;

            // Without a FrameworkElement parent, neither resize updates nor this initial trim
            // happen.
            if (container == null)
            {
                return;
            }
            WeakEventManager<FrameworkElement, SizeChangedEventArgs>.AddHandler(container, nameof(container.SizeChanged), Container_SizeChanged);
            UpdateTextToDisplay();
        }

        private void Container_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            UpdateTextToDisplay();
        }

        /// <summary>
        /// Editing shows the full text; otherwise IsTrimmingInsideText picks middle or end
        /// trimming.
        /// </summary>
        private void UpdateTextToDisplay()
        {
            if (IsEditing)
            {
                Text = FullText;
            }
            else if (IsTrimmingInsideText)
            {
                TrimTextFromInsideIfNeeded();
            }
            else
            {
                TrimTextFromTheEndIfNeeded();
            }
        }

        private void TrimTextFromInsideIfNeeded()
        {
            var maxAvailableWidth = MaxWidth - Padding.Left - Padding.Right - MarginToRemoveWhenCalculatingTrimming;
            // With no positive width, Text is left unchanged. For example, MaxWidth 10 with 2 + 2
            // padding gives -1.
            if (maxAvailableWidth <= 0)
            {
                return;
            }
            var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);
            Text = TextBlockHelper.TrimTextFromInsideIfNeeded(FullText, maxAvailableWidth, typeface, FontSize, Foreground);
        }

        private void TrimTextFromTheEndIfNeeded()
        {
            var maxAvailableWidth = MaxWidth - Padding.Left - Padding.Right - MarginToRemoveWhenCalculatingTrimming;
            if (maxAvailableWidth <= 0)
            {
                return;
            }
            var typeface = new Typeface(FontFamily, FontStyle, FontWeight, FontStretch);

            Text = TextBlockHelper.TrimTextFromTheEndIfNeeded(FullText, maxAvailableWidth, typeface, FontSize, Foreground);
        }

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Saves only while editing, so a second focus-loss notification after leaving skips
            // Save and just leaves again.
            if (IsEditing)
            {
                Save(isEnterPressed: false);
            }

            LeaveEditState();
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            base.OnLostKeyboardFocus(e);
            if (IsEditing)
            {
                Save(isEnterPressed: false);
            }
            LeaveEditState();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.Key)
            {
                // Escape leaves without saving; LeaveEditState puts back the text captured when
                // editing began.
                case Key.Escape:
                    LeaveEditState();
                    RaiseEvent(RenameClosedByPressingEscape);
                    break;
                // Tab is reported to the DataContext as an Enter close. Save runs here whether or
                // not editing is active.
                case Key.Enter:
                case Key.Tab:
                    Save(isEnterPressed: true);
                    LeaveEditState();
                    break;
            }
        }

        private void EnterEditState()
        {
            // Enabled before Focus, because a disabled control cannot take focus.
            IsEnabled = true;
            previousText = FullText;
            UpdateTextToDisplay();
            Focus();
            SelectAll();
        }

        private void LeaveEditState()
        {
            // FullText is reset before IsEditing turns false, so the refresh below trims the
            // restored, or freshly saved, text.
            FullText = previousText;
            IsEditing = false;
            IsEnabled = false;
            UpdateTextToDisplay();
        }

        /// <summary>
        /// Example: previousText "Deck" and Text "  " restores "Deck" and raises nothing. Text
        /// "Deck 2" stores "Deck 2" in both FullText and previousText and raises TextUpdated.
        /// </summary>
        private void Save(bool isEnterPressed)
        {
            if (string.IsNullOrWhiteSpace(Text))
            {
                FullText = previousText;
                Text = previousText;
            }

            if (previousText != Text)
            {
                FullText = Text;
                previousText = Text;
                var dataContext = DataContext as IRenamable;
                if (dataContext != null)
                {
                    dataContext.IsRenamedCloseByPressingEnter = isEnterPressed;
                }
                RaiseEvent(TextUpdated);
            }
        }

        private void RaiseEvent(RoutedEventHandler eventHandler)
        {
            // Handlers are invoked directly with this as sender; nothing is routed through the
            // element tree.
            if (eventHandler != null)
            {
                eventHandler.Invoke(this, new RoutedEventArgs());
            }
        }
    }
}
