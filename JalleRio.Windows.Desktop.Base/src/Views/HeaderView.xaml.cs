using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Caliburn.Micro;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Lorvino;

namespace JalleRio.Windows.Desktop.Views
{
    public partial class HeaderView : UserControl
    {
        /// <summary>
        /// Element names follow Caliburn.Micro convention binding to view model members.
        /// </summary>
        public HeaderView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The creator is taken when the button is clicked, not when the header is made: the
        /// creator's count displayer is a new header view model, which would take it again.
        /// </summary>
        private void NewLorvinoButton_Click(object sender, RoutedEventArgs e)
        {
            var newLorvinoCreator = IoC.Get<INewLorvinoCreator>();
            newLorvinoCreator.LogSelectedFromHeader();
            newLorvinoCreator.CreateNewLorvinoAsync().Forget();
        }
    }
}
