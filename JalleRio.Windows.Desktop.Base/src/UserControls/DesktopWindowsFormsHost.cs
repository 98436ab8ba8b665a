using System.Windows.Forms;
using System.Windows.Forms.Integration;

namespace JalleRio.Windows.Desktop.UserControls
{
	public class DesktopWindowsFormsHost : WindowsFormsHost
	{
		protected override void Dispose(bool disposing)
		{
			//preventing a deadlock at the WindowsFormsHost.Dispose -> WindowsFormsHost.EndModelessEvent() -> DerivedControl.set_Parent()
			//because the Parent setter from the inner Child can be called only from the thread that created it
			if (disposing && this.Child != null)
			{
				// Disposal is re-run on the child's creating thread, so this call returns without
				// running base.Dispose here; the invoked call runs it instead.
				if (this.Child.InvokeRequired)
				{
					this.Child.Invoke(new System.Action<bool>(Dispose), true);
					return;
				}
				else
				{
					this.Child.Hide();
					this.Child.Dispose();
					this.Child = null;
				}
			}

			base.Dispose(disposing);
		}
	}
}
