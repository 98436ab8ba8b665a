/*
 * Keeps a stack of open dialogs in a bindable collection whose last element is the topmost. Push
 * and pop move the IsTopMost flag so only the top dialog carries it, copy the stored parent size
 * into each new dialog, and raise notifications for Dialogs, HasAnyDialog and TopMostDialog. The
 * close helpers pop each dialog before closing it, either stopping at the first dialog that is not
 * automatically closable or emptying the stack.
 */
using Caliburn.Micro;
using JalleRio.Windows.Core.ViewModels.Interfaces;
using System.Collections.ObjectModel;
using System.Linq;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.ViewModels
{
    public class DialogStackViewModel : ViewModelBase, IDialogStackViewModel
    {
        /// <summary>
        /// A single read-only wrapper is built on first read and reused; bindings follow its
        /// collection change notifications.
        /// </summary>
        public ReadOnlyObservableCollection<IDialogViewModelBase> Dialogs => this.dialogsView ?? (this.dialogsView = new ReadOnlyObservableCollection<IDialogViewModelBase>(this.dialogs));

        private ReadOnlyObservableCollection<IDialogViewModelBase> dialogsView;

        /// <summary>
        /// LastOrDefault gives null on an empty stack, and the pop and close loops rely on that
        /// null to stop.
        /// </summary>
        public IDialogViewModelBase TopMostDialog => Dialogs.LastOrDefault();

        public bool HasAnyDialog => Dialogs.Any();

        private readonly BindableCollection<IDialogViewModelBase> dialogs = new BindableCollection<IDialogViewModelBase>();
        private double parentWidth;
        private double parentHeight;

        /// <summary>
        /// Sets parent width for current and future dialogs
        /// </summary>
        public double ParentWidth
        {
            // The value is stored for dialogs pushed later and also pushed to every dialog open
            // now.
            set
            {
                this.parentWidth = value;

                foreach (var dialog in this.Dialogs)
                {
                    dialog.ParentWidth = value;
                }
            }
        }

        /// <summary>
        /// Sets parent height for current and future dialogs
        /// </summary>
        public double ParentHeight
        {
            set
            {
                this.parentHeight = value;

                foreach (var dialog in this.Dialogs)
                {
                    dialog.ParentHeight = value;
                }
            }
        }

        public void PushDialog(IDialogViewModelBase dialog)
        {
            // The flag is cleared before Add, because after Add TopMostDialog would already return
            // the new dialog.
            this.SetTopMostFlagAtTopMostDialog(false);
            this.AddDialogAsTopMost(dialog);
            this.NotifyOfPropertyChange(() => Dialogs);
            this.NotifyOfPropertyChange(() => HasAnyDialog);
            this.NotifyOfPropertyChange(() => TopMostDialog);
        }

        public IDialogViewModelBase PopDialog()
        {
            var removedTopMostDialog = this.RemoveTopMostDialog();
            // After removal the new last dialog is marked. Example: with stack A, B, PopDialog
            // returns B and A becomes topmost. On an empty stack it returns null and marks
            // nothing.
            this.SetTopMostFlagAtTopMostDialog(true);
            this.NotifyOfPropertyChange(() => Dialogs);
            this.NotifyOfPropertyChange(() => HasAnyDialog);
            this.NotifyOfPropertyChange(() => TopMostDialog);

            return removedTopMostDialog;
        }

        public void PopDialogIfTopmost(IDialogViewModelBase dialog)
        {
            // Interface == compares references. A dialog lower in the stack is left in place.
            if (dialog == this.TopMostDialog)
            {
                this.PopDialog();
            }
        }

        public bool IsDialogVisible<TDialog>()
            where TDialog : IDialogViewModelBase
        {
            return this.Dialogs.OfType<TDialog>().Any();
        }

        public bool IsDialogVisible(IDialogViewModelBase dialog)
        {
            // Matches by runtime type, not instance: any open dialog of the same class counts as
            // visible.
            return Dialogs.Any(x => x.GetType() == dialog.GetType());
        }

        public void CloseIfTopMostDialog<TDialog>()
            where TDialog : IDialogViewModelBase
        {
            // Only the top dialog is checked, so a TDialog lower in the stack stays open.
            if (this.TopMostDialog is TDialog)
            {
                this.TopMostDialog.Close();
            }
        }

        public void CloseAllClosableDialogs()
        {
            var dialogForTest = this.TopMostDialog;

            // Stops at the first dialog not automatically closable and leaves it and everything
            // below open. Example: with stack A, B (not closable), C, only C is popped and closed.
            while (dialogForTest != null && dialogForTest.IsAutomaticallyClosable)
            {
                var dialogToClose = dialogForTest;
                // PopDialog returns the removed dialog, which is dialogToClose itself, so the next
                // dialog to test is the new topmost one.
                this.PopDialog();
                dialogForTest = this.TopMostDialog;
                // The dialog is closed only after it has left the stack and the next candidate has
                // been read.
                dialogToClose.Close();
            }
        }

        private void SetTopMostFlagAtTopMostDialog(bool isTopmost)
        {
            var currentTopMostDialog = this.TopMostDialog;
            if (currentTopMostDialog != null)
            {
                currentTopMostDialog.IsTopMost = isTopmost;
            }
        }

        private IDialogViewModelBase RemoveTopMostDialog()
        {
            var currentTopMostDialog = this.TopMostDialog;
            if (currentTopMostDialog != null)
            {
                this.dialogs.Remove(currentTopMostDialog);
            }

            return currentTopMostDialog;
        }

        public void CloseAll()
        {
            IDialogViewModelBase dialog = null;

            // Pops until PopDialog returns null, and each pop raises its three notifications.
            while ((dialog = this.PopDialog()) != null)
            {
                dialog.Close();
            }
        }

        private void AddDialogAsTopMost(IDialogViewModelBase dialog)
        {
            // The size is copied before Add, so the dialog has it by the time bindings see it in
            // the collection.
            dialog.ParentWidth = this.parentWidth;
            dialog.ParentHeight = this.parentHeight;
            this.dialogs.Add(dialog);
            dialog.IsTopMost = true;
        }

        public bool IsMessageBoxVisible(I18nString title)
        {
            // Titles are compared with I18nString's == operator.
            return this.Dialogs.OfType<IMessageBoxViewModel>().Any(x => x.Title == title);
        }
    }
}
