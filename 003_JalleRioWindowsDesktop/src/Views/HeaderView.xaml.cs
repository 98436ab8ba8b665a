using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using JalleRio.Windows.Common.Utils;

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
    }
}
