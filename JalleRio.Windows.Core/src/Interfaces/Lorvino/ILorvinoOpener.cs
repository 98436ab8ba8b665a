/*
 * Opens a Lorvino from its descriptor or from a selected card view model, starts or joins a remote
 * presentation, and logs a present choice made from the context menu.
 */
using System.ComponentModel.Composition;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface ILorvinoOpener : ILoggingFunctionality
    {
        void OpenLorvinoDescriptor(LorvinoDescriptor lorvinoDescriptor);

        void OpenLorvinoCard(ILorvinoCardViewModel selectedLorvinoCardViewModel);

        void LogPresentSelectedFromContextMenu(LorvinoDescriptor lorvinoDescriptor);

        void StartRemotePresentation(LorvinoDescriptor lorvinoDescriptor);

        void JoinRemotePresentation(LorvinoDescriptor lorvinoDescriptor);
    }
}
