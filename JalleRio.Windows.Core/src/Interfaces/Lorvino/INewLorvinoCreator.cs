using System.ComponentModel.Composition;
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces.Lorvino
{
    /// <summary>
    /// The Log methods record where creation was started from; call them alongside
    /// CreateNewLorvinoAsync.
    /// </summary>
    [InheritedExport]
    public interface INewLorvinoCreator
    {
        void LogSelectedFromSidebar();
        void LogSelectedFromHeader();
        void LogSelectedFromMenu();
        Task CreateNewLorvinoAsync();
    }
}
