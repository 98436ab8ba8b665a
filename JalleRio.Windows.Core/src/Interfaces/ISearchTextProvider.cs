/*
 * MEF-exported search contract with a string observable and two parameterless commands.
 */
using System;
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces
{
    [InheritedExport]
    public interface ISearchTextProvider
    {
        IObservable<string> SearchTextChanged { get; }

        void ClearSearch();
        void FocusSearchText();
    }
}
