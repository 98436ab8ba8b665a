/*
 * Supplies the fixed base namespace "NorbeTia" to anything depending on IBaseNamespaceProvider.
 */
using JalleRio.Windows.Desktop.Interfaces;

namespace NorbeTia
{
    public class DesktopBaseNamespaceProvider : IBaseNamespaceProvider
    {
        public string BaseNamespace
        {
            get { return "NorbeTia"; }
        }
    }
}
