/*
 * Changes a Lorvino's privacy settings, either as an awaitable task or as a plain call for the
 * editor, and inherits both IFunctionality and ILoggingFunctionality.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface ILorvinoPrivacyFunctionality : IFunctionality, ILoggingFunctionality
    {
        Task PrivacySettingAsync(LorvinoDescriptor lorvinoDescriptor);
        void PrivacySettingInEditor(LorvinoDescriptor lorvinoDescriptor);
    }
}
