/*
 * Resolves asynchronously which EditorDisplayState an editor starts in for the given
 * OpenLorvinoArgs.
 */
using System.ComponentModel.Composition;
using System.Threading.Tasks;
using JalleRio.Windows.Core.Models.Enums;
using JalleRio.Windows.Core.Models.Lorvino;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    [InheritedExport]
    public interface IInitialEditorStateLookup
    {
        Task<EditorDisplayState> GetInitialEditorStateAsync(OpenLorvinoArgs openLorvinoArgs);
    }
}
