/*
 * Holds a fixed set of assembly names that count as the application's own, including the
 * fake-service assembly and a benchmark project, and answers membership checks against it.
 */
namespace JalleRio.Windows.Desktop.Utils.App
{
    using System.Collections.Generic;

    internal static class Assemblies
    {
        public const string FakeServiceAssemblyName = "JalleRio.Windows.FakeServices";

        /// <summary>
        /// The HashSet uses its default comparer, so a name must match exactly, including case. It
        /// must also be a simple name; a full name with version or culture parts does not match.
        /// </summary>
        private static readonly HashSet<string> OwnAssemblyNames =
            new HashSet<string>
                {
                    "JalleRio.Windows.Desktop.Base",
                    "JalleRio.Windows.Core",
                    "JalleRio.Windows.Services",
                    "JalleRio.Windows.Common",
                    FakeServiceAssemblyName,
                    "JalleRio.Windows.PdomIntegration",
                    "JalleRio.Windows.Logging",
                    "JalleRio.Windows.Desktop.Cef",
                    "JalleRio.Windows.Desktop.Cef.Render",
                    "JalleRio.Windows.Desktop.Cef.Console",
                    "Lorvino.Classic",
                    "JalleRio",

                    // For the benchmark project
                    "Benchmarks"
                };

        /// <summary>
        /// Returns false for any name outside the set, including null.
        /// </summary>
        internal static bool IsOwnAssembly(string assemblyName)
        {
            return OwnAssemblyNames.Contains(assemblyName);
        }
    }
}
