using System.Windows;

using MahApps.Metro.Controls;

namespace JalleRio.Windows.Desktop.UserControls
{
    using System.Windows.Automation.Peers;

    /// <summary>
    /// SplitButton that also offers a bubbling PresenterViewSelected routed event, so ancestors can
    /// handle the presenter view choice.
    /// </summary>
    public class CustomSplitButton : SplitButton
    {
        /// <summary>
        /// Raised when the user clicks on Presenter View option.
        /// </summary>
        public event RoutedEventHandler PresenterViewSelected
        {
            add => AddHandler(PresenterViewEvent, value);

            remove => RemoveHandler(PresenterViewEvent, value);
        }

        /// <summary>
        /// Creates the automation peer.
        /// </summary>
        /// <returns>The automation peer.</returns>
        protected override AutomationPeer OnCreateAutomationPeer()
            => new FrameworkElementAutomationPeer(this);

        #region Dependency properties and events

        /// <summary>
        /// A routed event for selecting Presenter View explicitly.
        /// </summary>
        public static readonly RoutedEvent PresenterViewEvent =
            EventManager.RegisterRoutedEvent("PresenterViewSelected",
                                             RoutingStrategy.Bubble,
                                             typeof(RoutedEventHandler),
                                             typeof(CustomSplitButton));

        #endregion
    }
}
