/*
 * Checks that `NLogLogger` writes each log type to its own file under the storage root. Structured
 * and legacy lines go out through `Info`, glass-box lines through `Error`, and debug lines are
 * kept only in the legacy file. A subclass of the real `UserStoragePathProvider` supplies a
 * temporary root through a static field that is set before each construction. `Dispose` clears
 * NLog's global configuration, then deletes the temporary folder.
 */
using System;
using System.IO;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging;
using JalleRio.Windows.Desktop.Utils;
using JalleRio.Windows.Desktop.Utils.Logging;
using NLog;
using Xunit;

namespace JalleRio.Windows.Tests.Desktop
{
    public class NLogLoggerTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "desktop-logs-" + Guid.NewGuid().ToString("N"));

        private class StorageIdentifier : IStorageIdentifierProvider
        {
            public string RootFolderName => "Lorvino";
        }

        /// <summary>
        /// The real provider with the root that it would otherwise find in the registry.
        /// </summary>
        private class StoragePaths : UserStoragePathProvider
        {
            /// <summary>
            /// Set by `At` just before it constructs an instance; `InitializeRootFolderPath`
            /// returns it, so the value stays until the next `At` call.
            /// </summary>
            private static string nextRoot;

            /// <summary>
            /// Only the storage identifier is passed; the other four base dependencies are null.
            /// </summary>
            private StoragePaths() : base(null, new StorageIdentifier(), null, null, null)
            {
            }

            public static StoragePaths At(string root)
            {
                nextRoot = root;
                return new StoragePaths();
            }

            public override string InitializeRootFolderPath() => nextRoot;
        }

        public void Dispose()
        {
            // Clearing NLog's global configuration closes its file targets before the folder is
            // removed, so the next test starts without them.
            LogManager.Configuration = null;
            Directory.Delete(root, true);
        }

        [Fact]
        public void EachLogTypeIsWrittenToItsOwnFileUnderTheStorageRoot()
        {
            var logger = new NLogLogger(new StructuredMemoryTarget(), new LegacyLogMemoryTarget(), new GlassBoxMemoryTarget(),
                StoragePaths.At(root), new FileManager(null, null), new NamedNLogLoggerFactory());

            logger.Info(LogType.Structured, "structured-line");
            logger.Info(LogType.Legacy, "legacy-line");
            logger.Error(LogType.GlassBox, "glassbox-line");
            // Only the legacy stream keeps debug lines.
            logger.Debug(LogType.Legacy, "legacy-debug");
            logger.Debug(LogType.Structured, "structured-debug");
            // Makes sure buffered lines reach the files before they are read.
            LogManager.Flush();

            // Each log type has its own folder, and the lines land in "logmessages1.txt" inside
            // it.
            string Read(LogType type) => File.ReadAllText(Path.Combine(logger.GetUserLogPath(type), "logmessages1.txt"));
            // The path is root, then `RootFolderName` ("Lorvino"), then Log, then Json for the
            // structured stream.
            Assert.Equal(Path.Combine(root, "Lorvino", "Log", "Json"), logger.GetUserLogPath(LogType.Structured));
            Assert.Equal("structured-line", Read(LogType.Structured).Trim());
            // Both legacy lines appear in order, and the structured file holds only its `Info`
            // line, so the structured debug call wrote nothing.
            Assert.Equal(new[] { "legacy-line", "legacy-debug" }, Read(LogType.Legacy).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            Assert.Equal("glassbox-line", Read(LogType.GlassBox).Trim());
        }
    }
}
