/*
 * Records how a message box closed and which button, if any, was pressed.
 */
namespace JalleRio.Windows.Core.Models.Dialog
{
    using JalleRio.Windows.Core.Models.Enums;

    public class MessageBoxResult : DialogResult
    {
        public MessageBoxResult(MessageBoxButton selectedButton, MessageBoxUserAction action)
        {
            this.UserAction = action;

            // With UserAction Button, the flags copy the pressed button's IsDefault and IsCancel.
            if (this.UserAction == MessageBoxUserAction.Button)
            {
                this.SelectedButton = selectedButton;
                this.IsDefaultSelected = selectedButton.IsDefault;
                this.IsCancelSelected = selectedButton.IsCancel;
            }
            else if (this.UserAction == MessageBoxUserAction.Cancel)
            {
                this.IsCancelSelected = true;
            }
        }

        public MessageBoxUserAction UserAction { get; }

        public MessageBoxButton SelectedButton { get; }

        public bool IsDefaultSelected { get; }

        public bool IsCancelSelected { get; }
    }
}
