/*
 * Configures a message box through chained calls, each of which returns an IFluentMessageBox, so
 * parent, image, button, Esc handling and title options can follow one another before the box is
 * awaited.
 */
using System.ComponentModel.Composition;
using System.Runtime.CompilerServices;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Models.Dialog;
using JalleRio.Windows.Core.Models.Platform;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface IFluentMessageBox
    {
        /// <summary>
        /// Having a GetAwaiter method is what lets C# await this object directly and receive a
        /// MessageBoxResult.
        /// </summary>
        TaskAwaiter<MessageBoxResult> GetAwaiter();
        IFluentMessageBox MessageBox(I18nString message, I18nString caption, bool isStretching = false);
        IFluentMessageBox WithParent(WindowId parent);
        IFluentMessageBox WithImage(MessageBoxImage image);
        IFluentMessageBox WithButton(MessageBoxButton button);
        IFluentMessageBox WithEscDisabled();
        IFluentMessageBox WithTitleVisibleInTitleBar();
    }
}
