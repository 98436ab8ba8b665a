/*
 * Lays out card children in equal-width columns that stretch to fill the panel's width.
 * MeasureOverride sizes every child at the current ItemWidth with unlimited height.
 * ArrangeOverride works out how many InitialItemWidth slots fit and spreads the leftover width
 * over them. It then places the visible cards row by row, gives hidden ones zero width, and
 * finally sets the panel's own Height from the row count. A child counts as visible only when its
 * content is an ILorvinoCardViewModel whose IsVisible is true.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Interfaces;

namespace JalleRio.Windows.Desktop.UserControls
{
    public class ElasticLorvinoCardLayout : Panel
    {
        public static readonly DependencyProperty HorizontalAndVerticalMarginProperty =
            DependencyProperty.Register(
                "HorizontalAndVerticalMargin",
                typeof(double),
                typeof(ElasticLorvinoCardLayout),
                new FrameworkPropertyMetadata(
                    (double) 0,
                    FrameworkPropertyMetadataOptions.AffectsMeasure | FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// Rewritten on every arrange that finds at least one column, and also by the
        /// InitialItemWidth setter.
        /// </summary>
        public static readonly DependencyProperty ItemWidthProperty =
            DependencyProperty.Register("ItemWidth", typeof(double), typeof(ElasticLorvinoCardLayout));

        public static readonly DependencyProperty InitialItemWidthProperty =
            DependencyProperty.Register("InitialItemWidth", typeof(double), typeof(ElasticLorvinoCardLayout));

        public double HorizontalAndVerticalMargin
        {
            get => (double) GetValue(HorizontalAndVerticalMarginProperty);
            set => SetValue(HorizontalAndVerticalMarginProperty, value);
        }

        public double ItemWidth
        {
            get => (double) GetValue(ItemWidthProperty);
            set => SetValue(ItemWidthProperty, value);
        }

        public double InitialItemWidth
        {
            get => (double) GetValue(InitialItemWidthProperty);
            // Writes both values so that a measure pass run before any arrange already uses the
            // initial width.
            set
            {
                SetValue(InitialItemWidthProperty, value);
                SetValue(ItemWidthProperty, value);
            }
        }


        protected override Size MeasureOverride(Size availableSize)
        {
            availableSize = new Size(
                availableSize.Width,
                double.PositiveInfinity);

            // Every child is measured, hidden ones too, so DesiredSize.Height is each child's
            // natural height at the current item width.
            foreach (var item in Children)
            {
                ((UIElement) item).Measure(new Size(
                    ItemWidth,
                    double.PositiveInfinity));
            }

            return base.MeasureOverride(availableSize);
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            // Example: InitialItemWidth 200 and margin 10 give a slot of 220. A final width of 700
            // leaves a container of 680, which holds 3 columns (680 / 220 = 3.09, truncated).
            var initialItemWidthWithMargin = InitialItemWidth + HorizontalAndVerticalMargin * 2;
            var containerWidth = finalSize.Width - 2 * HorizontalAndVerticalMargin;
            var numberOfItems = (int) (containerWidth / initialItemWidthWithMargin);

            // When even one slot does not fit, the default arrange runs and neither ItemWidth nor
            // Height is changed.
            if (numberOfItems <= 0) return base.ArrangeOverride(finalSize);

            // The leftover width is split evenly and truncated. In the example above, (680 - 660)
            // / 3 = 6, so ItemWidth becomes 206.
            var grow = (int) ((containerWidth - numberOfItems * initialItemWidthWithMargin) / numberOfItems);

            if (grow < 0) return base.ArrangeOverride(finalSize);

            ItemWidth = InitialItemWidth + grow;

            if (ItemWidth < 0)
            {
                // The negative width is passed to the crash reporting service taken from the IoC
                // container, and layout carries on with that width.
                IoC.Get<ICrashReporting>().ReportNegativeWidthAndHeight(ItemWidth, 0, this, "ArrangeOverride");
            }

            // The top of the current row.
            var currentY = HorizontalAndVerticalMargin;
            double currentMaxHeight = 0;
            var currentXIndex = 0;

            foreach (var child in Children)
            {
                var element = (UIElement) child;

                if (IsLorvinoCardViewModelVisible(element))
                {
                    // The column index times (ItemWidth plus two margins), plus two margins. In
                    // the example the columns start at 20, 246 and 472, so the last card ends at
                    // 678 in a 700-wide panel.
                    var itemX = currentXIndex * (ItemWidth + 2 * HorizontalAndVerticalMargin) +
                                2 * HorizontalAndVerticalMargin;
                    var itemY = currentY;

                    element.Arrange(new Rect(itemX, itemY, ItemWidth, element.DesiredSize.Height));

                    currentXIndex++;
                    currentMaxHeight = System.Math.Max(currentMaxHeight, element.DesiredSize.Height);
                }
                else
                {
                    // Collapse hidden element.
                    element.Arrange(new Rect(initialItemWidthWithMargin * currentXIndex, currentY, 0,
                        element.DesiredSize.Height));
                }

                // Only visible cards advance the column index. currentMaxHeight is never reset, so
                // each new row is moved down by the tallest visible card seen so far.
                if (currentXIndex == numberOfItems)
                {
                    currentXIndex = 0;
                    currentY += currentMaxHeight + 2 * HorizontalAndVerticalMargin;
                }
            }

            // if the number of items can't calculate cleanly with the number of columns, need to set the height otherwise the height will not be changed
            var numberOfVisibleItems = Children.Cast<UIElement>().Count(IsLorvinoCardViewModelVisible);
            // Example: 7 visible cards in 3 columns give 3 rows. With a tallest card of 100 and a
            // margin of 10, a row is 120 high and Height is 120 * 3 + 10 = 370.
            var numberOfRows = System.Math.Ceiling((double) numberOfVisibleItems / numberOfItems);
            var heightOfOneRow = currentMaxHeight + 2 * HorizontalAndVerticalMargin;
            var calculatedHeight = heightOfOneRow * numberOfRows + HorizontalAndVerticalMargin;

            // With no visible cards the panel's height collapses to 0.
            Height = numberOfVisibleItems == 0 ? 0 : calculatedHeight;

            return base.ArrangeOverride(finalSize);
        }

        /// <summary>
        /// Only a ContentControl whose Content is an ILorvinoCardViewModel can count as visible;
        /// any other child is treated as hidden.
        /// </summary>
        private static bool IsLorvinoCardViewModelVisible(UIElement item)
        {
            var presenter = item as ContentControl;
            var lorvinoCardViewModel = presenter?.Content as ILorvinoCardViewModel;

            if (lorvinoCardViewModel == null) return false;

            return lorvinoCardViewModel.IsVisible;
        }

        protected override void OnVisualChildrenChanged(
            DependencyObject visualAdded,
            DependencyObject visualRemoved)
        {
            (visualAdded as ContentPresenter)?.Focus();
            // Only an added ContentPresenter is focused, and that happens before base processing.
            // Removals and other child types are left alone.
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
        }
    }
}
