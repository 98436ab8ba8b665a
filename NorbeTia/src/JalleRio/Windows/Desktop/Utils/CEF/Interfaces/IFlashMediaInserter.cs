/*
 * A resource handler that can also be observed for file dialog information.
 */
using System;
using JalleRio.Windows.Core.Models;

namespace JalleRio.Windows.Desktop.Utils.CEF.Interfaces
{
    public interface IFlashMediaInserter : IResourceHandler, IObservable<FileDialogInformation>, IDisposable
    {
    }
}
