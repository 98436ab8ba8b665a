/*
 * Provides a device id that is read once in the constructor and kept for the object's lifetime. A
 * valid GUID in the current file is used as is. Otherwise the old file is read and deleted when it
 * returned text. Its GUID is reused if valid, or a new one is generated, and the result is written
 * to the current path so later runs find it there.
 */
using System;
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Desktop.Models;

namespace JalleRio.Windows.Desktop.Utils
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DeviceIdProvider: IDeviceIdProvider
    {
        private readonly IFileManager fileManager;

        public DeviceIdProvider(IFileManager fileManager)
        {
            this.fileManager = fileManager;
            DeviceId = GetDeviceId();
        }

        public string DeviceId { get; }

        public virtual string GetDeviceId()
        {
            var deviceIdAsString = fileManager.ReadTextFile(FileConstants.DeviceIdFilePath); // we want to check device for new file

            // Any text that is not a GUID, including null from a missing file, counts as absent.
            if (!Guid.TryParse(deviceIdAsString, out _)) {
                deviceIdAsString = fileManager.ReadTextFile(FileConstants.DeviceIdOldFilePath); // fallbacks to check old path
                if (deviceIdAsString != null) {
                    fileManager.DeleteFile(FileConstants.DeviceIdOldFilePath);
                }

                if (!Guid.TryParse(deviceIdAsString, out var deviceId)) {
                    deviceId = Guid.NewGuid();
                    deviceIdAsString = deviceId.ToString();
                }

                fileManager.WriteTextFileAsync(FileConstants.DeviceIdFilePath, deviceIdAsString); // write to new location
            }


            return deviceIdAsString;
        }
    }
}
