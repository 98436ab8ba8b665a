/*
 * Draws an error bubble with an arrow, shaped by code whenever its properties change. With
 * Direction Right, the arrow sits on the bubble's left edge and points left; with Down, it sits on
 * the top edge and points up. Changes to Direction, DesiredWidthOrHeight or ArrowSize rerun
 * UpdateUI. A Message change first rebuilds the text inlines and then reruns UpdateUI, so the
 * height is measured from the new text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using JalleRio.Windows.Desktop.Helpers;

namespace JalleRio.Windows.Desktop.UserControls
{
    public partial class ErrorMessageBubble : UserControl
    {
        public static readonly DependencyProperty DirectionProperty = DependencyProperty.Register(
                nameof(Direction), typeof(ErrorMessageDirection), typeof(ErrorMessageBubble),
                new PropertyMetadata(ErrorMessageDirection.Right, ErrorMessageBubbleDependencyPropertyChanged));

        /// <summary>
        /// In Right mode this is the minimum bubble height; in Down mode it is the fixed bubble
        /// width. The default is 265.
        /// </summary>
        public static readonly DependencyProperty DesiredWidthOrHeightProperty = DependencyProperty.Register(
                nameof(DesiredWidthOrHeight), typeof(double), typeof(ErrorMessageBubble),
                new PropertyMetadata(265.0, ErrorMessageBubbleDependencyPropertyChanged));

        /// <summary>
        /// ArrowSize is both the arrow's depth and half of its base. The default of 10 gives an
        /// arrow 10 deep and 20 wide.
        /// </summary>
        public static readonly DependencyProperty ArrowSizeProperty = DependencyProperty.Register(
                nameof(ArrowSize), typeof(double), typeof(ErrorMessageBubble),
                new PropertyMetadata(10.0, ErrorMessageBubbleDependencyPropertyChanged));

        public static readonly DependencyProperty MessageProperty = DependencyProperty.Register(
                nameof(Message), typeof(string), typeof(ErrorMessageBubble),
                new PropertyMetadata(string.Empty, ErrorMessageChanged));

        public ErrorMessageBubble()
        {
            InitializeComponent();
        }

        public ErrorMessageDirection Direction
        {
            get { return (ErrorMessageDirection)GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }

        public double DesiredWidthOrHeight
        {
            get { return (double)GetValue(DesiredWidthOrHeightProperty); }
            set { SetValue(DesiredWidthOrHeightProperty, value); }
        }

        public double ArrowSize
        {
            get { return (double)GetValue(ArrowSizeProperty); }
            set { SetValue(ArrowSizeProperty, value); }
        }

        public string Message
        {
            get { return (string)GetValue(MessageProperty); }
            set { SetValue(MessageProperty, value); }
        }

        private static void ErrorMessageBubbleDependencyPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var errorMessageBubble = d as ErrorMessageBubble;
            errorMessageBubble?.UpdateUI();
        }

        private static void ErrorMessageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var errorMessageBubble = d as ErrorMessageBubble;
            // The text must be updated before UpdateUI, because the Right layout measures the
            // message to size the bubble.
            errorMessageBubble?.UpdateErrorMessage();
            errorMessageBubble?.UpdateUI();
        }

        private void UpdateErrorMessage()
        {
            TextBlockHelper.SetInlineExpression(ErrorMessage, Message, false);
        }

        private void UpdateUI()
        {
            var direction = Direction;
            // Any Direction other than these two leaves the layout untouched.
            switch (direction)
            {
                case ErrorMessageDirection.Right:
                    BubbleContainer.MinWidth = MinWidth;
                    BubbleContainer.MaxWidth = MaxWidth;
                    BubbleContainer.Width = double.NaN;

                    // The text is measured with the control's MaxWidth and an unlimited height,
                    // which yields its wrapped height. For example, text 40 high with margins of 5
                    // and 5 gives 50, which is under 265, so the height is 265; text 300 high
                    // gives 310.
                    ErrorMessage.Measure(new Size(MaxWidth, double.PositiveInfinity));
                    var height = ErrorMessage.DesiredSize.Height + ErrorMessage.Margin.Top +
                                 ErrorMessage.Margin.Bottom;
                    BubbleContainer.Height = height > DesiredWidthOrHeight ? height : DesiredWidthOrHeight;

                    UpdateArrowForDirectionRight(BubbleContainer.Height);
                    // The left margin of 10 leaves a strip for the arrow. The left border is
                    // omitted because the arrow path draws that edge.
                    BubbleBody.Margin = new Thickness(10, 0, 0, 0);
                    BubbleBody.BorderThickness = new Thickness(0, 1, 1, 1);
                    break;
                case ErrorMessageDirection.Down:
                    BubbleContainer.MinHeight = MinHeight;
                    BubbleContainer.MaxHeight = MaxHeight;
                    BubbleContainer.Width = DesiredWidthOrHeight;
                    BubbleContainer.Height = double.NaN;

                    UpdateArrowForDirectionDown(BubbleContainer.Width);
                    // The top margin of 10 leaves room for the arrow. The top border is omitted
                    // because the arrow path draws that edge.
                    BubbleBody.Margin = new Thickness(0, 10, 0, 0);
                    BubbleBody.BorderThickness = new Thickness(1, 0, 1, 1);
                    break;
            }
        }

        /// <summary>
        /// Builds the top edge as a line with a raised notch. With a width of 265 and a size of 10,
        /// halfWidth is 132 and the points run (0,10), (122,10), (132,0), (142,10), (265,10).
        /// </summary>
        private void UpdateArrowForDirectionDown(double width)
        {
            var size = ArrowSize;
            var arrowHeadPathFigure = new PathFigure { StartPoint = new Point(0, size) };
            var halfWidth = Math.Floor(width / 2);

            arrowHeadPathFigure.Segments.Add(new LineSegment(new Point(halfWidth - size, size), true));
            arrowHeadPathFigure.Segments.Add(new LineSegment(new Point(halfWidth, 0), true));
            arrowHeadPathFigure.Segments.Add(new LineSegment(new Point(halfWidth + size, size), true));
            arrowHeadPathFigure.Segments.Add(new LineSegment(new Point(width, size), true));

            BubbleArrowHead.Data = new PathGeometry(new[] { arrowHeadPathFigure });

            // A triangle with a base of 2×size is centered at the top, filling the inside of the
            // notch so the arrow looks solid.
            BubbleArrowFill.Points = new PointCollection
            {
                new Point(0, size),
                new Point(size, 0),
                new Point(size * 2, size)
            };

            BubbleArrowFill.HorizontalAlignment = HorizontalAlignment.Center;
            BubbleArrowFill.VerticalAlignment = VerticalAlignment.Top;
        }

        /// <summary>
        /// Builds the left edge as a vertical line with a notch pointing left. With a height of 265
        /// and a size of 10, halfHeight is 132 and the points run (10,0), (10,122), (0,132),
        /// (10,142), (10,265).
        /// </summary>
        private void UpdateArrowForDirectionRight(double height)
        {
            var size = ArrowSize;
            var arrowHeadPathFigure = new PathFigure { StartPoint = new Point(size, 0) };
            var halfHeight = Math.Floor(height / 2);

            arrowHeadPathFigure.Segments.Add(new LineSegment(new Point(size, halfHeight - size), true));
            arrowHeadPathFigure.Segments.Add(new LineSegment(new Point(0, halfHeight), true));
            arrowHeadPathFigure.Segments.Add(new LineSegment(new Point(size, halfHeight + size), true));
            arrowHeadPathFigure.Segments.Add(new LineSegment(new Point(size, height), true));

            BubbleArrowHead.Data = new PathGeometry(new[] { arrowHeadPathFigure });

            // The fill triangle is centered vertically on the left edge and spans 2×size in
            // height.
            BubbleArrowFill.Points = new PointCollection
            {
                new Point(size, 0),
                new Point(0, size),
                new Point(size, size * 2)
            };

            BubbleArrowFill.HorizontalAlignment = HorizontalAlignment.Left;
            BubbleArrowFill.VerticalAlignment = VerticalAlignment.Center;
        }
    }
}
