/*
 * Closes the window that hosts the associated element when the bindable CloseTrigger property
 * changes to true. Setting the property, usually through a binding from a view model, fires the
 * static change callback, which forwards to the instance method. That method looks up the
 * enclosing window and closes it, doing nothing when no window is found or the new value is false.
 */
using System.Windows;
using System.Windows.Interactivity;

namespace JalleRio.Windows.Desktop.Utils.Behaviors
{
    public class CloseWindowBehavior : Behavior<DependencyObject>
    {
        /// <summary>
        /// Default is false. The change callback fires only when the value actually changes, so a
        /// second true after true does nothing until it is reset to false.
        /// </summary>
        public static readonly DependencyProperty CloseTriggerProperty =
            DependencyProperty.Register(
                "CloseTrigger",
                typeof(bool),
                typeof(CloseWindowBehavior),
                new PropertyMetadata(false, OnCloseTriggerChanged));

        public bool CloseTrigger
        {
            get { return (bool)GetValue(CloseTriggerProperty); }
            set { SetValue(CloseTriggerProperty, value); }
        }

        private static void OnCloseTriggerChanged(DependencyObject d, 
                                                  DependencyPropertyChangedEventArgs e) 
        {
            // The property is registered on this class, so the sender is expected to be this
            // behavior; the cast still guards against other senders.
            var windowClose = d as CloseWindowBehavior;
            if (windowClose != null) 
            { 
                windowClose.OnCloseTriggerChanged(); 
            } 
        } 

        private void OnCloseTriggerChanged() 
        { 
            // GetWindow yields null when the element is not inside a window, and the method then
            // returns without acting.
            var window = Window.GetWindow(AssociatedObject); 
            if (window == null) 
            { 
                return; 
            } 
 
            if (CloseTrigger) 
            { 
                window.Close(); 
            } 
        }
    }
}
