/*
 * Window for an ILorvinoViewModel. FocusOnContent moves focus into the editor by simulating a
 * mouse click just inside its top-left corner, and ignores any failure.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using JalleRio.Windows.Desktop.UserControls;
using JalleRio.Windows.Desktop.Utils.UI;
using JalleRio.Windows.Desktop.Views;

namespace NorbeTia.Views
{
    /// <summary>
    /// Interaction logic for CoreLorvinoWindow.xaml
    /// </summary>
    [SuppressMessage("ReSharper", "RedundantExtendsListEntry", Justification = "Pattern")]
    public partial class CoreLorvinoWindow : LorvinoWindowBase
    {
        public CoreLorvinoWindow(ILorvinoViewModel lorvinoViewModel)
            : base(lorvinoViewModel)
        {
            InitializeComponent();
        }

        public override void FocusOnContent()
        {
            try
            {
                var content = Content as CoreEditorView;
                // When the content is not a CoreEditorView, nothing is clicked.
                if (content != null)
                {
                    // The point (3,3) in the content is converted to screen coordinates, and
                    // SendClick gets it truncated to whole pixels.
                    var relativeScreenPosition = content.TranslatePoint(new Point(3, 3), this);
                    var absolutePosition = content.PointToScreen(relativeScreenPosition);

                    // More robust according to Click documentation than for example Focus.
                    MouseSimulator.SendClick((int)absolutePosition.X, (int)absolutePosition.Y);
                }
            }
            catch
            {
                // Ignored
            }
        }
    }
}
