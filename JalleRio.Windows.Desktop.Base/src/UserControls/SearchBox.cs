/*
 * A TextBox that copies its typed text into SearchText only once typing pauses. A SearchText value
 * set from outside is written straight into Text.
 */
using System;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;

namespace JalleRio.Windows.Desktop.UserControls
{
    public class SearchBox : TextBox
    {
        public static readonly DependencyProperty SearchTextProperty =
            DependencyProperty.Register(
                nameof(SearchText),
                typeof(string),
                typeof(SearchBox),
                new PropertyMetadata(string.Empty, OnSearchTextChanged)
        );

        public string SearchText
        {
            get { return (string) GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        private static void OnSearchTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Writing Text raises TextChanged and feeds the pipeline. After the pause the same
            // value comes back into SearchText, and since it is unchanged no further callback
            // runs.
            if (sender is SearchBox searchBox)
                searchBox.Text = e.NewValue as string;
        }

        public SearchBox()
        {
            // Each TextChanged is mapped to the current text. Throttle emits only after 500 ms
            // with no further change, and DistinctUntilChanged drops a result equal to the
            // previous one, such as typing and then deleting a character within the pause.
            // ObserveOnDispatcher moves the result onto the UI thread before the dependency
            // property is set.
            Observable
                .FromEventPattern<TextChangedEventArgs>(this, nameof(TextChanged))
                .Select(e => ((TextBox) e.Sender).Text)
                .Throttle(TimeSpan.FromMilliseconds(500))
                .DistinctUntilChanged()
                .ObserveOnDispatcher()
                .Subscribe(changedText => { SearchText = changedText; });
        }
    }
}
