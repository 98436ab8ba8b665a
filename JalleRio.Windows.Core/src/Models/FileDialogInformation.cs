/*
 * Describes a file dialog request and carries a subject through which selected file paths are
 * pushed to subscribers. The subject is created once per instance and cannot be replaced.
 */
using System.Reactive.Subjects;

namespace JalleRio.Windows.Core.Models
{
    public class FileDialogInformation
    {
        public FileDialogInformation()
        {
            SelectedFilesStream = new Subject<string[]>();
        }

        public string Title { get; set; }
        public string Filter { get; set; }

        public bool IsMultipleSelectionEnabled { get; set; }

        public ISubject<string[]> SelectedFilesStream { get; }
    }
}
