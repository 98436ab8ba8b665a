/*
 * Hosts a list of share collaborators and exposes margin and brush dependency properties that
 * callers can set or bind to style its spacing and borders. Each row's role combo box and remove
 * button are wired to handlers that find the row's LorvinoCollaboratorItem through the sender's
 * DataContext. The handlers then forward the chosen role or the removal to that item. Every row
 * template must therefore set its DataContext to a LorvinoCollaboratorItem, or the casts in the
 * handlers throw.
 */
namespace JalleRio.Windows.Desktop.Views.Dialogs.ShareDialog
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using JalleRio.Windows.Common.Services.Models.Share;
    using JalleRio.Windows.Core.Models;
    using UserControls;

    public partial class CollaboratorListView : UserControl
    {
        /// <summary>
        /// Defaults to a zero Thickness on all sides, so no inner margin applies until one is set.
        /// </summary>
        public static readonly DependencyProperty InnerMarginProperty =
            DependencyProperty.Register("InnerMargin", typeof(Thickness), typeof(CollaboratorListView), new PropertyMetadata(default(Thickness)));

        /// <summary>
        /// Unlike ListBorderBrush, this defaults to a transparent brush rather than null, so a
        /// binding to it receives a brush even when no value is set.
        /// </summary>
        public static readonly DependencyProperty InnerBorderBrushProperty =
            DependencyProperty.Register(
                "InnerBorderBrush",
                typeof (Brush),
                typeof (CollaboratorListView),
                new PropertyMetadata(Brushes.Transparent));

        public static readonly DependencyProperty CollaboratorListMarginProperty =
            DependencyProperty.Register("CollaboratorListMargin", typeof(Thickness), typeof(CollaboratorListView), new PropertyMetadata(default(Thickness)));

        /// <summary>
        /// Defaults to null, so reading it before a value is set returns no brush at all.
        /// </summary>
        public static readonly DependencyProperty ListBorderBrushProperty =
            DependencyProperty.Register("ListBorderBrush", typeof(Brush), typeof(CollaboratorListView), new PropertyMetadata(null));

        public static readonly DependencyProperty ListInnerMarginProperty =
            DependencyProperty.Register("ListInnerMargin", typeof(Thickness), typeof(CollaboratorListView), new PropertyMetadata(default(Thickness)));

        public CollaboratorListView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The CLR wrappers only call GetValue and SetValue, and bindings and styles go straight
        /// through the dependency property, so any logic added to these accessors would be skipped
        /// by them.
        /// </summary>
        public Thickness InnerMargin
        {
            get { return (Thickness)this.GetValue(InnerMarginProperty); }
            set { this.SetValue(InnerMarginProperty, value); }
        }

        public Brush InnerBorderBrush
        {
            get { return (Brush)this.GetValue(InnerBorderBrushProperty); }
            set { this.SetValue(InnerBorderBrushProperty, value); }
        }

        public Thickness CollaboratorListMargin
        {
            get { return (Thickness)this.GetValue(CollaboratorListMarginProperty); }
            set { this.SetValue(CollaboratorListMarginProperty, value); }
        }

        public Brush ListBorderBrush
        {
            get { return (Brush)this.GetValue(ListBorderBrushProperty); }
            set { this.SetValue(ListBorderBrushProperty, value); }
        }

        public Thickness ListInnerMargin
        {
            get { return (Thickness)this.GetValue(ListInnerMarginProperty); }
            set { this.SetValue(ListInnerMarginProperty, value); }
        }

        /// <summary>
        /// A row's role box asks for the chosen role; the list view model skips a role the
        /// collaborator already has, such as the one the binding selects when the row appears.
        /// </summary>
        private void ContributionTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast expects the handler to be attached only to ComboBox controls; any other
            // sender throws InvalidCastException.
            var comboBox = (ComboBox)sender;
            // The pattern match skips a null selection, such as when the box's items are cleared,
            // and any item that is not a ContributionType.
            if (comboBox.SelectedItem is ContributionType contributionType)
            {
                ((LorvinoCollaboratorItem)comboBox.DataContext).ChangePermission(contributionType);
            }
        }

        /// <summary>
        /// The sender can be any FrameworkElement whose DataContext is the row's
        /// LorvinoCollaboratorItem; the cast throws if the context is another type.
        /// </summary>
        private void RemoveButton_Click(object sender, RoutedEventArgs e)
        {
            ((LorvinoCollaboratorItem)((FrameworkElement)sender).DataContext).Remove();
        }
    }
}
