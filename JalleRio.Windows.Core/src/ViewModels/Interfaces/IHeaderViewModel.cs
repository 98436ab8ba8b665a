using System;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// The header above the presentation list, conducted by the default content.
    /// </summary>
    public interface IHeaderViewModel : IConductorItemViewModel, IDisposable
    {
    }
}
