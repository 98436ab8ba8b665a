/*
 * Begins opening a Lorvino from OpenLorvinoArgs as an awaitable Task; [InheritedExport] makes each
 * implementer a MEF export.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface IEditorStateMachine
    {
        Task StartOpening(OpenLorvinoArgs args);
    }
}
