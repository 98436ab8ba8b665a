/*
 * View model of the updater dialog. It shows the current and downloaded versions and the release
 * notes, offers RemindMeLater and Update, and exposes the choice through DialogResult.
 */
using System;
using NorbeTia.Models.Update;

namespace NorbeTia.Interfaces
{
    public interface IUpdateViewModel
    {
        Version CurrentVersion { get; }

        Version DownloadedUpdateVersion { get; }

        string ReleaseNotesPath { get; }

        IObservable<UpdateViewResult> DialogResult { get; }

        void RemindMeLater();

        void Update();
    }
}
