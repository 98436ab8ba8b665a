/*
 * Takes a view model that raises PropertyChanged through Initialize, and as an IDisposable each
 * instance is released through Dispose once it is no longer needed.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Localization
{
    [InheritedExport]
    public interface ILocalizableViewModelHelper : IDisposable
    {
        void Initialize<T>(T viewModel)
            where T : INotifyPropertyChanged;
    }
}
