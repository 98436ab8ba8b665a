using System;
using Caliburn.Micro;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// The start screen that the main shell activates while no user is logged in.
    /// </summary>
    public interface IStartViewModel : IScreen, IDisposable
    {
    }
}
