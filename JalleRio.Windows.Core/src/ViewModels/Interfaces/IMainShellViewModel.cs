using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// Main application window. Coordinates conductors and provides options.
    /// </summary>
    [InheritedExport]
    public interface IMainShellViewModel : IDisposable
    {
        /// <summary>
        /// Display name of the main window.
        /// </summary>
        string DisplayName { get; set; }
        
        /// <summary>
        /// True if a user is logged in.
        /// </summary>
        bool IsLoggedIn { get; }

        /// <summary>
        /// Takes care of initialization after startup.
        /// </summary>
        void AfterStartup();

        /// <summary>
        /// Forwards the string data to the editor to be inserted.
        /// </summary>
        /// <remarks>If the editor view does not exist, nothing is done.</remarks>
        /// <param name="stringData">String to insert.</param>
        /// <returns></returns>
        Task AcceptStringDataAsync(string stringData);

        /// <summary>
        /// Determines if any of the files can be dropped on to the editor.
        /// </summary>
        /// <remarks>If the editor view does not exist, only false can be returned.</remarks>
        /// <param name="files">The files to check against.</param>
        /// <returns>True if at least one of the files can be dropped on to the editor, false otherwise.</returns>
        bool IsAnyFileDroppableCurrently(IEnumerable<string> files);

        /// <summary>
        /// Inserts any files supported into the editor. This should be called only once the user finishes, ie. not while dragging.
        /// </summary>
        /// <remarks>If the editor view does not exist, nothing is done.</remarks>
        /// <param name="files">List of files.</param>
        /// <returns></returns>
        Task FilesDroppedAsync(IEnumerable<string> files);
    }
}
