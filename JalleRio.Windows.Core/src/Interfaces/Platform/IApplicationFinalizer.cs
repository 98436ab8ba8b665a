/*
 * Exits the application and is told whether initialization had completed first.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface IApplicationFinalizer
    {
        void Exit(bool wasAppInitialized);
    }
}
