/*
 * Passes a CEF file dialog result to an observer: when the dialog closes, it emits the path array
 * CEF supplies and then completes, so each callback instance delivers one result.
 */
using System;
using Xilium.CefGlue;

namespace JalleRio.Windows.Desktop.Utils.CEF
{
    public class LorvinoCefRunFileDialogCallback : CefRunFileDialogCallback
    {
        private readonly IObserver<string[]> selectedFilesObserver;

        public LorvinoCefRunFileDialogCallback(IObserver<string[]> selectedFilesObserver)
        {
            this.selectedFilesObserver = selectedFilesObserver;
        }

        protected override void OnFileDialogDismissed(int selectedAcceptFilter, string[] filePaths)
        {
            selectedFilesObserver.OnNext(filePaths);
            selectedFilesObserver.OnCompleted();
        }
    }
}
