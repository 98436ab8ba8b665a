/*
 * Base for commands whose executability is a single Enabled flag. CanExecute ignores its parameter
 * and returns that flag. Setting Enabled to a different value raises CanExecuteChanged, and
 * assigning the current value raises nothing.
 */
using System;
using JalleRio.Windows.Core.Interfaces;

namespace JalleRio.Windows.Core.Models
{
    public abstract class CommandBase : ICommandBase
    {
        private bool enabled = true;

        public bool Enabled
        {
            get => enabled;
            set
            {
                if (enabled == value) return;
                enabled = value;
                OnCanExecuteChanged();
            }
        }

        public bool CanExecute(object parameter) => Enabled;

        public abstract void Execute(object parameter);

        public event EventHandler CanExecuteChanged;

        protected virtual void OnCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
