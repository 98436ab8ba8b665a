/*
 * Wraps the start-up and shutdown of the CEF runtime in two calls.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface ICefRuntime
    {
        void Initialize();
        void ShutDownExclusively();
    }
}
