/*
 * Adds the folder for downloaded updates and a download path for the updater of a given version.
 */
using System;
using JalleRio.Windows.Common.Interfaces;

namespace NorbeTia.Interfaces
{
    public interface ICoreUserStoragePathProvider : IUserStoragePathProvider
    {
        string UpdateDownloadFolder { get; }
        string GetUpdaterDownloadPath(Version updaterVersion);
    }
}
