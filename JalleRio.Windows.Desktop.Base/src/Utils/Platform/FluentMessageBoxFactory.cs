/*
 * Creates a message box builder by fetching an IFluentMessageBox from Caliburn.Micro's IoC locator
 * and presetting its message, caption and stretching flag.
 */
namespace JalleRio.Windows.Desktop.Utils.Platform
{
    using JalleRio.Windows.Common.Interfaces;
    using JalleRio.Windows.Core.Interfaces.Platform;

    public class FluentMessageBoxFactory : IFluentMessageBoxFactory
    {
        public IFluentMessageBox CreateMessageBox(I18nString message, I18nString caption, bool isStretching = false)
        {
            return Caliburn.Micro.IoC.Get<IFluentMessageBox>().MessageBox(message, caption, isStretching);
        }
    }
}
