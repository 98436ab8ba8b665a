/*
 * Creates an IFluentMessageBox from a message and a caption; isStretching defaults to false.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Core.Interfaces.Platform
{
    [InheritedExport]
    public interface IFluentMessageBoxFactory
    {
        IFluentMessageBox CreateMessageBox(I18nString message, I18nString caption, bool isStretching = false);
    }
}
