/*
 * Tracks which list items lie in the viewport and sets each item container's Tag to true or false
 * to match. Three sources start an update: collection changes, which check only the added items;
 * the view model's visibility stream; and vertical scroll changes. The last two check all items.
 * Each source is throttled to 500 ms and moved onto the dispatcher. The first scroll event cancels
 * the shared token, which stops any update still running. A fresh token is made once scrolling has
 * been quiet for the throttle period. Newly visible cards are shown one by one, 150 ms apart,
 * while hidden ones are flagged at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.Utils.UI;

namespace JalleRio.Windows.Desktop.UserControls
{
    public partial class LorvinoListBox
    {
        private static readonly TimeSpan UpdateListThrottlePeriod = TimeSpan.FromMilliseconds(500);
        private static readonly TimeSpan DelayBetweenLorvinoCardsUpdate = TimeSpan.FromMilliseconds(150);

        /// <summary>
        /// Shared by all three update sources. It is replaced only after a scroll burst, so
        /// collection and visibility updates use whatever token is current.
        /// </summary>
        private CancellationTokenSource lorvinoUpdateCancellationTokenSource = new CancellationTokenSource();

        public LorvinoListBox()
        {
            InitializeComponent();

            Loaded += LorvinoListBox_Loaded;
            DataContextChanged += LorvinoListBox_DataContextChanged;
        }

        private void LorvinoListBox_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var viewModel = e.NewValue as ILorvinoListViewModel;
            if (viewModel == null)
                return;

            var itemsCollection = viewModel.LorvinoCardViewModels;

            // Throttle passes on only the last change after 500 ms of quiet. If item A is added
            // and then B within 500 ms, only B's NewItems are checked.
            Observable.FromEventPattern<NotifyCollectionChangedEventHandler, NotifyCollectionChangedEventArgs>(
                    handler => handler.Invoke,
                    h => ((INotifyCollectionChanged)itemsCollection).CollectionChanged += h,
                    h => ((INotifyCollectionChanged)itemsCollection).CollectionChanged -= h)
                .Throttle(UpdateListThrottlePeriod)
                .Select(x => x.EventArgs)
                .ObserveOnDispatcher()
                .Subscribe(args => SetListBoxItemsInViewPortState(args.NewItems, lorvinoUpdateCancellationTokenSource.Token).IgnoreAllErrors());

            // Visibility changes check the whole Items list, not just changed entries.
            itemsCollection
                .LorvinoCardsVisibilityChanged
                .Throttle(UpdateListThrottlePeriod)
                .ObserveOnDispatcher()
                .Subscribe(_ => SetListBoxItemsInViewPortState(Items, lorvinoUpdateCancellationTokenSource.Token).IgnoreAllErrors());
        }

        private void LorvinoListBox_Loaded(object sender, RoutedEventArgs e)
        {
            // If no ScrollViewer is found, scroll-driven updates are never set up.
            ScrollViewer scrollViewer = this.FindChild<ScrollViewer>();
            if (scrollViewer != null)
            {
                Observable.FromEventPattern<ScrollChangedEventHandler, ScrollChangedEventArgs>(
                        handler => handler.Invoke,
                        h => scrollViewer.ScrollChanged += h,
                        h => scrollViewer.ScrollChanged -= h)
                    .Select(x => x.EventArgs.VerticalOffset)
                    .DistinctUntilChanged()
                    .Do(
                        _ =>
                        {
                            // Cancelling on the first scroll event stops a running reveal loop
                            // while the user is still scrolling, long before the throttle fires.
                            if (!lorvinoUpdateCancellationTokenSource.IsCancellationRequested)
                                lorvinoUpdateCancellationTokenSource.Cancel();
                        })
                    .Throttle(UpdateListThrottlePeriod)
                    .ObserveOnDispatcher()
                    .Subscribe(
                        _ =>
                        {
                            // A cancelled CancellationTokenSource cannot be reset, so a new one is
                            // made before the next pass.
                            lorvinoUpdateCancellationTokenSource = new CancellationTokenSource();
                            SetListBoxItemsInViewPortState(Items, lorvinoUpdateCancellationTokenSource.Token).IgnoreAllErrors();
                        });
            }
        }

        private async Task SetListBoxItemsInViewPortState(IList listBoxItems, CancellationToken cancellationToken)
        {
            if (listBoxItems == null)
                return;

            var cardsToShowLater = new List<FrameworkElement>();

            foreach (var itemObject in listBoxItems)
            {
                // Once cancelled, the loop stops by throwing, and no Tags are changed after that
                // point.
                cancellationToken.ThrowIfCancellationRequested();

                var container = ItemContainerGenerator.ContainerFromItem(itemObject) as FrameworkElement;
                if (container == null)
                    continue;

                var lorvinoCard = container.FindChild<CustomLorvinoCard>();
                if (lorvinoCard == null)
                    continue;

                bool isCardVisible = lorvinoCard.IsVisibleInContainer(this, false);
                // Only cards whose IsRealLorvinoVisible differs from their measured visibility are
                // touched, so cards that already match are left alone.
                if (lorvinoCard.IsRealLorvinoVisible != isCardVisible)
                {
                    // Hiding is applied at once, while showing is deferred to the staggered loop
                    // below.
                    if (isCardVisible)
                        cardsToShowLater.Add(container);
                    else
                        container.Tag = false;
                }
            }

            foreach (var cardToShow in cardsToShowLater)
            {
                cardToShow.Tag = true;
                // A cancelled delay ends the loop. Cards already set to true keep that value, and
                // the rest stay unrevealed until the next pass.
                await Task.Delay(DelayBetweenLorvinoCardsUpdate, cancellationToken);
            }
        }

        /// <summary>
        /// Selects a list item when it gains keyboard focus, so tabbing into a card also selects
        /// it.
        /// </summary>
        private void SelectCurrentItem(object sender, KeyboardFocusChangedEventArgs e)
        {
            var lorvinoCardItem = sender as ListBoxItem;

            if (lorvinoCardItem != null)
            {
                lorvinoCardItem.IsSelected = true;
            }
        }
    }
}
