/*
 * Wraps an Action as a command: Execute ignores its parameter and runs the stored action.
 */
using System;

namespace JalleRio.Windows.Core.Models
{
    public class SimpleCommand : CommandBase
    {
        private readonly Action action;

        public SimpleCommand(Action action)
        {
            this.action = action;
        }

        public override void Execute(object parameter)
        {
            this.action();
        }
    }
}
