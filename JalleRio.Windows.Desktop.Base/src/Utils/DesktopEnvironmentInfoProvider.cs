/*
 * Collects facts about the running desktop environment and exposes them as properties: the OS
 * name, whether the OS is Windows 10 build 15063 or later, the product version, the UI language
 * and a session id. Callers must call Initialize before reading these properties, or they stay
 * null and false. The OS name is tried from the registry first, then WMI, then
 * Environment.OSVersion, and falls back to "unknown". Spaces in the name become underscores. The
 * registry, WMI and environment readers catch their own exceptions and return null or 0 instead of
 * throwing. Language then follows later culture changes through a subscription.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Management;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reflection;
using Microsoft.Win32;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Utils;
using JalleRio.Windows.Core.Interfaces.Platform;
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Utils;

namespace JalleRio.Windows.Desktop.Utils
{
    /// <summary>
    /// With the Shared creation policy, MEF keeps one instance per container, so every importer
    /// sees the same initialized values and session id.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class DesktopEnvironmentInfoProvider: IEnvironmentInfoProvider
    {
        /// <summary>
        /// Used as OsVersion only when the registry, WMI and environment sources all give a null or
        /// whitespace name.
        /// </summary>
        private static readonly string Unknown = "unknown";
        private readonly ILoggingManager loggingManager;
        private readonly ILocalizationManager localizationManager;
        private readonly IKeyGenerator keyGenerator;

        public DesktopEnvironmentInfoProvider(ILoggingManager loggingManager,  ILocalizationManager localizationManager, IKeyGenerator keyGenerator)
        {
            this.loggingManager = loggingManager;
            this.localizationManager = localizationManager;
            this.keyGenerator = keyGenerator;
        }

        public string AppVersion { get; private set; }

        public string OsVersion { get; private set; }

        public string Language { get; private set; }

        public string SessionId { get; private set; }

        public bool IsWindows10CreatorsOrHigher { get; private set; }

        /// <summary>
        /// Fills every property in one pass. GenerateNewSessionId is public, so a caller can also
        /// start a new session later without re-reading the OS or language.
        /// </summary>
        public void Initialize()
        {
            InitializeOsVersion();
            InitializeProductVersion();
            InitializeLanguageInfo();
            GenerateNewSessionId();
        }

        private void InitializeProductVersion()
        {
            // GetExecutingAssembly is the assembly holding this class, so the version comes from
            // this library's file and not from the launching executable.
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            AppVersion = fvi.ProductVersion;            
        }

        private string GetOSVersionFromWMI()
        {
            try
            {
                // Takes the Caption of the first Win32_OperatingSystem instance. For example,
                // "Microsoft Windows 10 Pro " is trimmed and becomes "Microsoft_Windows_10_Pro".
                var value = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem").Get()
                    .OfType<ManagementObject>()
                    .Select(x => x.GetPropertyValue("Caption"))
                    .FirstOrDefault();

                return value == null ? null : value.ToString().Trim().Replace(" ", "_");
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Reads a value under HKEY_LOCAL_MACHINE. It returns null when the key is missing, the
        /// value is missing or the access throws. The using block disposes the opened key.
        /// </summary>
        private object TryGetLocalMachineRegistryValue(string path, string registryKeyName)
        {

            try
            {
                // ReSharper disable once UseObjectOrCollectionInitializer
                using (var key = Registry.LocalMachine.OpenSubKey(path))
                {
                    // ReSharper disable once JoinNullCheckWithUsage
                    return key?.GetValue(registryKeyName);
                }
            }
            catch
            {
                return null;
            }
        }

        private string GetOSVersionFromRegistry()
        {
            const string currentVersionPath = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion";

            var productName = TryGetLocalMachineRegistryValue(currentVersionPath, "ProductName") as string;
            if (string.IsNullOrEmpty(productName))
            {
                return null;
            }
            
            // Adds "Microsoft " when the product name lacks it, so "Windows 10 Pro" ends as
            // "Microsoft_Windows_10_Pro".
            productName = (productName.StartsWith("Microsoft") ? string.Empty : "Microsoft ") + productName;
            
            return productName.Trim().Replace(" ", "_");
        }

        private int GetOSMajorVersionFromRegistry()
        {
            const string currentVersionPath = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion";

            try
            {
                // CurrentMajorVersionNumber is read first and unboxed straight to int. If the
                // stored value is not an int, the cast throws and the catch returns 0 without
                // trying CurrentVersion.
                var currentMajorVersionRegistryValue =
                    TryGetLocalMachineRegistryValue(currentVersionPath, "CurrentMajorVersionNumber");
                if (currentMajorVersionRegistryValue != null)
                {
                    return (int)currentMajorVersionRegistryValue;
                }

                // Fallback for when no major-number value exists. Only a two-part string counts:
                // "6.3" gives 6, while "6.3.1" or "abc" gives 0.
                var currentVersionRegistryValue =
                    TryGetLocalMachineRegistryValue(currentVersionPath, "CurrentVersion");

                if (currentVersionRegistryValue == null)
                {
                    return 0;
                }

                if (!(currentVersionRegistryValue is string version) || string.IsNullOrEmpty(version))
                {
                    return 0;
                }

                var components = version.Split('.');

                if (components.Length != 2)
                {
                    return 0;
                }

                return int.TryParse(components[0], out var majorVersion) ? majorVersion : 0;
            }
            catch
            {
                return 0;
            }
        }

        private int GetOSBuildVersionFromRegistry()
        {
            const string currentVersionPath = "SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion";
            try {
                var currentBuildRegistryValue = TryGetLocalMachineRegistryValue(currentVersionPath, "CurrentBuild");
                if (currentBuildRegistryValue != null) {
                    // CurrentBuild is parsed from its string form, so "19045" gives 19045. A
                    // non-numeric value throws inside the try, and the method returns 0.
                    return int.Parse(currentBuildRegistryValue.ToString());
                }

                return 0;
            } catch {
                return 0;
            }
        }

        private string GetOSVersionFromEnvironment()
        {
            try
            {
                return Environment.OSVersion.VersionString.Trim().Replace(" ", "_");
            }
            catch
            {
                return null;
            }
        }

        private void InitializeOsVersion()
        {
            var (majorVersion, buildVersion) = (GetOSMajorVersionFromRegistry(), GetOSBuildVersionFromRegistry());

            // For example, major 10 with build 15063 gives true, and 10 with 14393 gives false.
            // Any registry failure yields 0, so the flag becomes false.
            IsWindows10CreatorsOrHigher = majorVersion > 10 ||
                                          (majorVersion == 10 && buildVersion >= 15063);


            // Each source is kept only if it gives a non-whitespace name. Otherwise the next
            // source overwrites OsVersion.
            OsVersion = GetOSVersionFromRegistry();

            if (!string.IsNullOrWhiteSpace(OsVersion))
            {
                return;
            }

            OsVersion = GetOSVersionFromWMI();

            if (!string.IsNullOrWhiteSpace(OsVersion))
            {
                return;
            }

            OsVersion = GetOSVersionFromEnvironment();

            if (!string.IsNullOrWhiteSpace(OsVersion))
            {
                return;
            }
            

            OsVersion = Unknown;
        }

        private void InitializeLanguageInfo()
        {
            // Subscribing first and then applying the current culture sets Language at once and
            // keeps it updated on later culture changes.
            localizationManager.CultureChanged.Subscribe(ChangeLanguage);
            ChangeLanguage(localizationManager.CurrentUICulture);
        }

        public void GenerateNewSessionId()
        {
            // The same id is pushed into the logging manager, so log entries carry the session id
            // this provider reports.
            SessionId = keyGenerator.GenerateRandomKey(8);
            loggingManager.SessionId = SessionId;
        }

        private void ChangeLanguage(System.Globalization.CultureInfo ci)
        {
            Language = ci.LoggableName();
        }
    }
}
