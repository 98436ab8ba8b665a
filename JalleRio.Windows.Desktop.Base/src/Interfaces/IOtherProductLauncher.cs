/*
 * MEF-exported contract that opens another app or a web dashboard for a given URL.
 */
using System.ComponentModel.Composition;

namespace JalleRio.Windows.Desktop.Interfaces
{
    [InheritedExport]
    public interface IOtherProductLauncher
    {
        void OpenOtherAppOrWebDashboard(string url);
    }
}
