/*
 * A TextBlock that colors the first case-insensitive match of Highlight inside its Text. Changing
 * Highlight calls UpdateHighlight. That method rebuilds Inlines from the runs GetInlines produces
 * from the current Text: the text before the match, the match with HighlightBrush as its
 * foreground, and the text after it. With no highlight or no match, the whole text is shown as one
 * plain run.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace JalleRio.Windows.Desktop.UserControls
{
    public class HighlightableText : TextBlock
    {
        public static readonly DependencyProperty HighlightProperty
            = DependencyProperty.Register(nameof(Highlight), typeof(string), typeof(HighlightableText),
                new UIPropertyMetadata(HighlightChanged));

        public static readonly DependencyProperty HighlightBrushProperty
            = DependencyProperty.Register(nameof(HighlightBrush), typeof(Brush), typeof(HighlightableText),
                new PropertyMetadata(new SolidColorBrush(Color.FromRgb(49, 129, 255))));


        private static void HighlightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var highlightableText = d as HighlightableText;
            if (highlightableText != null)
            {
                highlightableText.Highlight = e.NewValue as string;
                highlightableText.UpdateHighlight();
            }
        }

        public string Highlight
        {
            get { return (string)GetValue(HighlightProperty); }
            set { SetValue(HighlightProperty, value); }
        }

        public Brush HighlightBrush
        {
            get { return (Brush)GetValue(HighlightBrushProperty); }
            set { SetValue(HighlightBrushProperty, value); }
        }

        private void UpdateHighlight()
        {
            var highlight = Highlight;
            // A null or empty highlight shows the text as a single uncolored run.
            var newInlines = string.IsNullOrEmpty(highlight) ? new Inline[0] : GetInlines(highlight);
            // No match gives an empty array, which also shows the text as a single uncolored run.
            if (newInlines.Length == 0)
            {
                newInlines = new Inline[] { new Run(Text) };
            }

            // Clearing first stops runs from a previous highlight from piling up beside the new
            // ones.
            Inlines.Clear();
            Inlines.AddRange(newInlines);
        }

        private Inline[] GetInlines(string highlight)
        {
            var inlines = new List<Inline>();

            var text = Text;
            // The search finds only the first match. For example, Text "Hello World" with
            // Highlight "wor" gives index 6 and the runs "Hello ", "Wor" and "ld". The highlighted
            // run is cut from Text, so it keeps the text's own casing.
            var index = text.IndexOf(highlight, StringComparison.OrdinalIgnoreCase);
            if (index > -1)
            {
                // Highlight not at the beginning => Add part before highlight
                if (index > 0)
                {
                    var run = new Run(text.Substring(0, index));
                    inlines.Add(run);
                }

                var hlRun = new Run(text.Substring(index, highlight.Length));
                inlines.Add(hlRun);
                // A binding is used instead of a fixed brush value. Later changes to
                // HighlightBrush then recolor the existing run without rebuilding the inlines.
                var brush = new Binding
                {
                    Source = this,
                    Path = new PropertyPath(nameof(HighlightBrush)),
                    Mode = BindingMode.OneWay,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
                hlRun.SetBinding(TextElement.ForegroundProperty, brush);

                // Part after the highlight
                var trailingRun = new Run(text.Substring(index + highlight.Length));
                // This run is added even when it is empty, as happens when the match ends exactly
                // at the end of Text.
                inlines.Add(trailingRun);
            }

            return inlines.ToArray();
        }
    }
}
