/*
 * Code-behind for a ribbon control that exposes a Text dependency property, so its text can be set
 * or bound from markup.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using JalleRio.Windows.Desktop.Utils.UI;

namespace JalleRio.Windows.Desktop.UserControls
{
    public partial class OfflineRibbon
    {
        /// <summary>
        /// Registered without metadata, so Text defaults to null until it is set.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(OfflineRibbon));

        public OfflineRibbon()
        {
            InitializeComponent();
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}
