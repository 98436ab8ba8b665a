/*
 * A Grid-based card that paints a lightweight placeholder in OnRender and swaps in a full
 * LorvinoCard child once IsInViewPort becomes true. The placeholder is a border, a white fill, a
 * title or gray bar, and a thumbnail area. The DataContext is expected to be a
 * LorvinoCardViewModel. On each DataContext change the card drops the old subscriptions, listens
 * to the new view model's property changes, binds Visibility to IsVisible, clears the thumbnail
 * and starts loading a new one. The real card is also added when the mouse keeps moving over the
 * card, or when the descriptor's template chooser closes while the view model is visible. When the
 * view model's DisposedStream fires, the card releases its subscriptions, children and references,
 * and OnRender then draws nothing.
 */
using JalleRio.Windows.Common.Utils;
#pragma warning disable 1591

namespace JalleRio.Windows.Desktop.UserControls
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Reactive.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Caliburn.Micro;

    using Core.ViewModels;

    using Helpers;
    using JalleRio.Windows.Core.Models.Lorvino;

    using Utils.UI;

    /// <summary>
    /// CustomLorvinoCard
    /// </summary>
    public class CustomLorvinoCard : Grid
    {
        /// <summary>
        /// Registered as object with a null default. The change callback adds the real card when
        /// the new value is true and removes it otherwise. IsRealLorvinoVisible counts only a boxed
        /// true.
        /// </summary>
        public static readonly DependencyProperty IsInViewPortProperty = DependencyProperty.Register(nameof(IsInViewPort), typeof(object), typeof(CustomLorvinoCard), new FrameworkPropertyMetadata(null, IsInViewPortPropertyChanged));

        /// <summary>
        /// One height is shared by the Image child, the placeholder thumbnail fill and the title's
        /// top offset, so the drawn placeholder lines up with the real thumbnail.
        /// </summary>
        public const double LorvinoCardThumbnailHeight = 196;

        public static readonly GridLength LorvinoCardThumbnailGridLength = new GridLength(LorvinoCardThumbnailHeight);

        /// <summary>
        /// Width reserved beside the title for the pencil glyph: the measured width of the icon
        /// text at its resource font size, plus PencilIconMargin's left and right. It reads the
        /// other Lazy fields, so it resolves on the first DrawTitle call.
        /// </summary>
        private static readonly Lazy<double> SpaceRequiredForPencilIcon = new Lazy<double>(() =>
        {
            var iconTypeface = new Typeface(FontIconFontFamily.Value, FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
            var pencilText = new FormattedText(PencilIconText.Value,
                                               CultureInfo.CurrentUICulture,
                                               FlowDirection.LeftToRight,
                                               iconTypeface,
                                               PencilIconFontSize.Value,
                                               TitleFontColorBrush.Value);

            return pencilText.Width + PencilIconMargin.Value.Left + PencilIconMargin.Value.Right;
        });

        /// <summary>
        /// A throwaway LorvinoTitleTextBox is created only to resolve resources scoped to it; each
        /// Lazy resolves once, on first use.
        /// </summary>
        private static readonly Lazy<bool> ShowContextMenuDropDownButton = new Lazy<bool>(() => (Visibility)new LorvinoTitleTextBox().FindResource("ContextMenuDropDownButtonVisibility") == Visibility.Visible);

        private static readonly Lazy<double> PencilIconFontSize = new Lazy<double>(() => (double)new LorvinoTitleTextBox().FindResource("PencilIconFontSize"));

        private static readonly Lazy<Thickness> PencilIconMargin = new Lazy<Thickness>(() => (Thickness)new LorvinoTitleTextBox().FindResource("PencilIconMargin"));

        public const double ContextMenuDropDownButtonWidth = 32;

        public const double ContextMenuDropDownButtonHeight = 32;

        private static readonly Lazy<FontFamily> FontIconFontFamily = new Lazy<FontFamily>(() => new LorvinoTitleTextBox().FindResource("FontIconFontFamily") as FontFamily);

        private static readonly Lazy<string> PencilIconText = new Lazy<string>(() => new LorvinoTitleTextBox().FindResource("PencilIconText") as string);

        /// <summary>
        /// Resources here are resolved from a parentless FrameworkElement, so lookup falls back to
        /// application resources. Each Lazy resolves once and is shared by every card.
        /// </summary>
        private static readonly Lazy<Pen> BorderPen = new Lazy<Pen>(() => new Pen(new FrameworkElement().FindResource("LorvinoCardBorderBrush") as Brush, 1));

        private static readonly Lazy<Brush> PlaceholderThumbnailBackgroundBrush = new Lazy<Brush>(() => new FrameworkElement().FindResource("PlaceholderCardFillColorBrush") as Brush);

        private static readonly Lazy<Thickness> TitleMargin = new Lazy<Thickness>(() => (Thickness)new FrameworkElement().FindResource("LorvinoCardTitleMargin"));

        private static readonly Lazy<FontFamily> TitleFontFamily = new Lazy<FontFamily>(() => new FrameworkElement().FindResource("DefaultFontFamily") as FontFamily);

        private static readonly Lazy<FontWeight> TitleFontWeight = new Lazy<FontWeight>(() => (FontWeight)new FrameworkElement().FindResource("LorvinoCardTitleFontWeight"));

        private static readonly Lazy<double> TitleFontSize = new Lazy<double>(() => (double)new FrameworkElement().FindResource("LorvinoCardTitleFontSize"));

        private static readonly Lazy<Brush> TitleFontColorBrush = new Lazy<Brush>(() => new FrameworkElement().FindResource("TextColorBrush") as Brush);

        /// <summary>
        /// Title baseline sits below the thumbnail. For example, a resource top margin of 8 gives 8
        /// + 196 + 3 = 207.
        /// </summary>
        private static double TitleTopMargin => TitleMargin.Value.Top + LorvinoCardThumbnailHeight + 3;

        private static double TitleLeftMargin => TitleMargin.Value.Left + 5;

        public CustomLorvinoCard()
        {
            // Hooked first so every later DataContext assignment wires the card to its view model.
            DataContextChanged += CustomLorvinoCard_DataContextChanged;

            // The 2-pixel margin matches the 2-pixel inset of the placeholder fill drawn in
            // DrawThumbnail.
            thumbnail = new Image
            {
                Stretch = Stretch.UniformToFill,
                Margin = new Thickness(2d),
                Height = LorvinoCardThumbnailHeight,
                VerticalAlignment = VerticalAlignment.Top,
                HorizontalAlignment = HorizontalAlignment.Stretch
            };

            RenderOptions.SetBitmapScalingMode(thumbnail, BitmapScalingMode.LowQuality);

            Children.Add(thumbnail);

            // Mouse moves are sampled to at most one per 250 ms and pass only while the view model
            // reports IsMouseOver (set by OnMouseEnter/OnMouseLeave). They are then marshalled to
            // the dispatcher, where they promote the placeholder to the real card.
            mouseEventSubscription = Observable.FromEventPattern(this, "MouseMove")
                                               .Sample(TimeSpan.FromMilliseconds(250))
                                               .Where(_ => viewModel?.IsMouseOver == true)
                                               .ObserveOnDispatcher()
                                               .Subscribe(_ =>
                                                          {
                                                              if (!IsRealLorvinoVisible)
                                                              {
                                                                  IsInViewPort = true;
                                                              }
                                                          });

            // Captures the constructing thread's context; LoadThumbnailAsync continues on it, so
            // thumbnail updates touch UI elements on that thread.
            UITaskScheduler = TaskScheduler.FromCurrentSynchronizationContext();
        }

        public object IsInViewPort
        {
            get { return GetValue(IsInViewPortProperty); }
            set { SetValue(IsInViewPortProperty, value); }
        }

        /// <summary>
        /// Null, false or any non-bool value counts as not visible, which keeps the placeholder
        /// painting.
        /// </summary>
        public bool IsRealLorvinoVisible => IsInViewPort is bool && (bool)IsInViewPort;

        /// <summary>
        /// Set only by the DisposedStream handler and never reset.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Placeholder drawing goes under the Grid's children, so a loaded Image child shows on top
        /// of it.
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            if (IsDisposed)
            {
                return;
            }
            if (!IsRealLorvinoVisible)
            {
                DrawPlaceholderCard(drawingContext);
            }
        }

        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseEnter(e);
            if (viewModel != null)
            {
                viewModel.IsMouseOver = true;
            }
        }

        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            if(viewModel != null)
            {
                viewModel.IsMouseOver = false;
            }
        }

        /// <summary>
        /// Adding and removing are both guarded against repeats, so toggling the same value twice
        /// does no harm.
        /// </summary>
        private static void IsInViewPortPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = d as CustomLorvinoCard;

            if (control == null)
            {
                return;
            }

            if (e.NewValue != null && (bool)e.NewValue)
            {
                control.AddRealLorvinoCard();
            }
            else
            {
                control.RemoveRealLorvinoCard();
            }
        }

        /// <summary>
        /// Runs only while a view model is attached. Removing the Visibility binding stops the old
        /// view model from showing or hiding this card.
        /// </summary>
        private void ClearViewModelSubscriptionsIfNeeded()
        {
            if (viewModel != null)
            {
                viewModel.PropertyChanged -= LorvinoCardViewModelPropertyChanged;
                lorvinoDescriptorSubscription?.Dispose();
                lorvinoDescriptorSubscription = null;
                lorvinoCardDisposeSubscription?.Dispose();
                lorvinoCardDisposeSubscription = null;
                BindingOperations.ClearBinding(this, VisibilityProperty);
            }
        }

        private void CustomLorvinoCard_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ClearViewModelSubscriptionsIfNeeded();

            viewModel = DataContext as LorvinoCardViewModel;
            if (viewModel != null)
            {
                viewModel.PropertyChanged += LorvinoCardViewModelPropertyChanged;

                // Take(1) handles only the first disposal notice.
                // ClearViewModelSubscriptionsIfNeeded must run before viewModel is nulled, because
                // it does nothing when viewModel is null.
                lorvinoCardDisposeSubscription = viewModel.DisposedStream.Take(1)
                    .ObserveOnDispatcher()
                    .Subscribe(_ =>
                    {
                        IsDisposed = true;
                        mouseEventSubscription.Dispose();
                        ClearViewModelSubscriptionsIfNeeded();
                        Children.Clear();
                        viewModel = null;
                        thumbnail = null;
                        thumbnailImage = null;
                        realLorvinoCard = null;
                    });

                SubscribeToLorvinoDescriptorTemplateChooserVisibilityChanges();

                // One-way: IsVisible true maps to Visible and false to Collapsed.
                var visibilityBinding = new Binding
                {
                    Source = viewModel,
                    Path = new PropertyPath(nameof(viewModel.IsVisible)),
                    Mode = BindingMode.OneWay,
                    Converter = new BooleanToVisibilityConverter()
                };

                SetBinding(VisibilityProperty, visibilityBinding);

                // The previous item's image is dropped so a recycled card never shows it.
                SetThumbnail(null);
                // Repaints so the placeholder fill replaces the old image at once.
                InvalidateVisual();

                // Fire-and-forget; a null Uri returns an already completed task.
                LoadThumbnailAsync(viewModel.LorvinoCardThumbnailUri).Forget();
            }
        }

        /// <summary>
        /// Title and descriptor changes are marshalled with Execute.OnUIThread. Thumbnail loading
        /// needs no marshalling because its continuation already runs on UITaskScheduler.
        /// </summary>
        private void LorvinoCardViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(LorvinoCardViewModel.LorvinoCardThumbnailUri))
            {
                LoadThumbnailAsync(viewModel.LorvinoCardThumbnailUri).Forget();
            }
            else if (e.PropertyName == nameof(LorvinoCardViewModel.Title))
            {
                Execute.OnUIThread(InvalidateVisual);
            }
            else if (e.PropertyName == nameof(LorvinoCardViewModel.LorvinoDescriptor))
            {
                Execute.OnUIThread(() =>
                                   {
                                       // The old descriptor's subscription is disposed first, so
                                       // only the current descriptor can add the real card.
                                       lorvinoDescriptorSubscription?.Dispose();
                                       SubscribeToLorvinoDescriptorTemplateChooserVisibilityChanges();
                                   });
            }
        }

        /// <summary>
        /// Watches the current descriptor's IsTemplateChooserVisible. The first time it reports
        /// false, the subscription disposes itself and adds the real card if the view model is
        /// visible.
        /// </summary>
        private void SubscribeToLorvinoDescriptorTemplateChooserVisibilityChanges()
        {
            lorvinoDescriptorSubscription = viewModel.LorvinoDescriptor
                                                   .OnPropertyChanges(x => x.IsTemplateChooserVisible)
                                                   .Where(visible => !visible)
                                                   .ObserveOnDispatcher()
                                                   .Subscribe(_ =>
                                                              {
                                                                  lorvinoDescriptorSubscription?.Dispose();
                                                                  lorvinoDescriptorSubscription = null;
                                                                  if (viewModel.IsVisible)
                                                                  {
                                                                      AddRealLorvinoCard();
                                                                  }
                                                              });
        }

        /// <summary>
        /// The border rectangle is inset by 1 and the white fill by 2, using the explicit Width and
        /// Height. For Width 200 these are 198 and 196 wide.
        /// </summary>
        private void DrawPlaceholderCard(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(null, BorderPen.Value, new Rect(1, 1, Width - 2, Height - 2));
            drawingContext.DrawRectangle(Brushes.White, null, new Rect(2, 2, Width - 4, Height - 4));

            DrawTitle(drawingContext);
            DrawThumbnail(drawingContext);
        }

        private void DrawThumbnail(DrawingContext drawingContext)
        {
            // With no bitmap yet, the Image is hidden and its area is painted with the placeholder
            // brush, ActualWidth - 4 wide and 196 high.
            if (thumbnailImage == null)
            {
                thumbnail.Visibility = Visibility.Hidden;
                var thumbnailFillRect = new Rect(2d, 2d, ActualWidth - 4, LorvinoCardThumbnailHeight);
                drawingContext.DrawRectangle(PlaceholderThumbnailBackgroundBrush.Value, null, thumbnailFillRect);
            }
            else
            {
                thumbnail.Source = thumbnailImage;
                thumbnail.Visibility = Visibility.Visible;
            }
        }

        private void DrawTitle(DrawingContext drawingContext)
        {
            // Example: ActualWidth 240, pencil width 20 and a resource left margin of 8 (13 after
            // the +5) give 240 - 20 - 13 - 7 = 200. That drops to 168 when the 32-wide dropdown
            // button is shown.
            var availableSpaceForTitle = ActualWidth - SpaceRequiredForPencilIcon.Value - TitleLeftMargin - 7;
            if (ShowContextMenuDropDownButton.Value)
            {
                availableSpaceForTitle -= ContextMenuDropDownButtonWidth;
            }
            var title = viewModel?.Title;
            // A missing title is drawn as a 19-high bar so the card keeps its shape until the
            // title arrives.
            if (title == null)
            {
                var titlePlaceholderSize = new Rect(TitleLeftMargin, TitleTopMargin, availableSpaceForTitle, 19);
                drawingContext.DrawRectangle(PlaceholderThumbnailBackgroundBrush.Value, null, titlePlaceholderSize);
            }
            else
            {
                var titleTypeface = new Typeface(TitleFontFamily.Value, FontStyles.Normal, TitleFontWeight.Value, FontStretches.Normal);

                // The title is shortened from the middle to fit the available width, measured with
                // the same typeface, size and brush used to draw it.
                var formattedText = new FormattedText(TextBlockHelper.TrimTextFromInsideIfNeeded(title, availableSpaceForTitle, titleTypeface, TitleFontSize.Value, TitleFontColorBrush.Value),
                                                      CultureInfo.CurrentUICulture,
                                                      FlowDirection.LeftToRight,
                                                      titleTypeface,
                                                      TitleFontSize.Value,
                                                      TitleFontColorBrush.Value);

                drawingContext.DrawText(formattedText, new Point(TitleLeftMargin, TitleTopMargin));
            }
        }

        private Task LoadThumbnailAsync(Uri uri)
        {
            if (uri == null)
            {
                return JalleRio.Windows.Common.Utils.TaskExtensions.CompletedTask;
            }

            // Runs only if image creation completed without fault or cancellation; a null image, or
            // one for an address the current view model no longer holds, is ignored.
            return uri.CreateImageAsync()
                      .ContinueWith(t =>
                      {
                          if (t.Result != null && viewModel != null && uri == viewModel.LorvinoCardThumbnailUri)
                          {
                              SetThumbnail(t.Result);
                              InvalidateVisual();
                          }
                      }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, UITaskScheduler);
        }

        /// <summary>
        /// Also forwards the bitmap to the real card when one exists, so both views show the same
        /// image.
        /// </summary>
        private void SetThumbnail(BitmapImage newThumbnail)
        {
            thumbnailImage = newThumbnail;
            if (realLorvinoCard != null)
            {
                realLorvinoCard.ThumbnailImage = thumbnailImage;
            }
        }

        /// <summary>
        /// Idempotent: returns if the real card is already a child. The LorvinoCard is created once
        /// and then reused. Removing the Image afterwards leaves the real card as the only visible
        /// content.
        /// </summary>
        private void AddRealLorvinoCard()
        {
            if (Children.Contains(realLorvinoCard))
            {
                return;
            }

            if (realLorvinoCard == null)
            {
                realLorvinoCard = new LorvinoCard
                {
                    HorizontalAlignment = HorizontalAlignment.Stretch,
                    VerticalAlignment = VerticalAlignment.Stretch,
                    ThumbnailImage = thumbnailImage
                };
            }

            Children.Add(realLorvinoCard);
            Children.Remove(thumbnail);
        }

        /// <summary>
        /// Acts only while the real card is a child. It restores the Image and repaints so OnRender
        /// shows the placeholder again; the LorvinoCard instance is kept for reuse.
        /// </summary>
        private void RemoveRealLorvinoCard()
        {
            if (Children.Contains(realLorvinoCard))
            {
                Children.Remove(realLorvinoCard);
                Children.Add(thumbnail);
                InvalidateVisual();
            }
        }

        /// <summary>
        /// The current DataContext as a LorvinoCardViewModel. It is null when the DataContext is
        /// another type, or after disposal.
        /// </summary>
        private LorvinoCardViewModel viewModel;

        /// <summary>
        /// Last bitmap loaded for the current Uri. It is null until a load completes, and after
        /// each DataContext change.
        /// </summary>
        private BitmapImage thumbnailImage;

        private Image thumbnail;

        /// <summary>
        /// Created on the first AddRealLorvinoCard and kept afterwards, even while removed from
        /// Children.
        /// </summary>
        private LorvinoCard realLorvinoCard;

        private IDisposable lorvinoDescriptorSubscription;

        private IDisposable lorvinoCardDisposeSubscription;

        /// <summary>
        /// Lives for the card's lifetime and is disposed only when the view model is disposed.
        /// </summary>
        private IDisposable mouseEventSubscription;

        private readonly TaskScheduler UITaskScheduler;
    }
}
