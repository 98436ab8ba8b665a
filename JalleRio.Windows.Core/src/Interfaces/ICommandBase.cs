/*
 * Extends WPF's ICommand with a settable Enabled flag; no MEF export attribute is declared here.
 */
using System.Windows.Input;

namespace JalleRio.Windows.Core.Interfaces
{
    public interface ICommandBase : ICommand
    {
        bool Enabled { get; set; }
    }
}
