using System;
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Models;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// CEF editor for Lorvino. 
    /// </summary>
    [InheritedExport]
    public interface ICefEditorViewModel : IEditorViewModel, IObserver<JavascriptCall>, IObservable<JavascriptCall>
    {
        /// <summary>
        /// Gets the URL the browser has opened.
        /// </summary>
        /// <remarks>Used to get the domain for cookies.</remarks>
        string BrowserUrl { get; } 
    }
}
