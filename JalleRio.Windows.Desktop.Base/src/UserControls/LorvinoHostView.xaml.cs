/*
 * Abstract user-control base whose subclasses supply a DesktopWindowsFormsHost; disposing the view
 * disposes that host and then clears its Child.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;

namespace JalleRio.Windows.Desktop.UserControls
{
    public abstract class LorvinoHostView<T> : System.Windows.Controls.UserControl, IDisposable
        where T : DesktopWindowsFormsHost
    {
        protected abstract T LorvinoHost
        {
            get;
        }


        public virtual void Dispose()
        {
            LorvinoHost.Dispose();
            LorvinoHost.Child = null;
        }
    }
}
