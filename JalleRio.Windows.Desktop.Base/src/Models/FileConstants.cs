/*
 * Fixed file paths for device and session ids under the "Lorvino" folder. The old device-id path
 * is in per-user roaming data, and the current device-id and session-id paths are in machine-wide
 * common application data.
 */
using System;
using System.IO;

namespace JalleRio.Windows.Desktop.Models
{
    public static class FileConstants
    {
		public static readonly string DeviceIdOldFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Lorvino", "pui");
		public static readonly string DeviceIdFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lorvino", "pui");
		public static readonly string SessionIdFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Lorvino", "sui");
    }
}
