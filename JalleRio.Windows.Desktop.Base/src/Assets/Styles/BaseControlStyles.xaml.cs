/*
 * When a tooltip opens, this stores in its Tag the side of its placement target it actually
 * appeared on, along the axis of its requested Placement.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace JalleRio.Windows.Desktop.Assets.Styles
{
    public partial class BaseControlStyles
    {
        void ToolTipOpened(object sender, RoutedEventArgs e)
        {
            var toolTip = (ToolTip)sender;
            var placementTarget = toolTip.PlacementTarget;
            var placementPoint = placementTarget.TranslatePoint(new Point(0, 0), toolTip);

            if (toolTip.Placement == PlacementMode.Top ||
                toolTip.Placement == PlacementMode.Bottom)
            {
                // Example: a target origin at Y = 30 in tooltip coordinates lies below the
                // tooltip's top, so Tag is Top. Placement modes other than these four leave Tag
                // unchanged.
                toolTip.Tag = placementPoint.Y > 0 ? PlacementMode.Top : PlacementMode.Bottom;
            }

            else if (toolTip.Placement == PlacementMode.Left || 
                toolTip.Placement == PlacementMode.Right)
            {
                toolTip.Tag = placementPoint.X > 0 ? PlacementMode.Left : PlacementMode.Right;
            }
        }
    }
}
