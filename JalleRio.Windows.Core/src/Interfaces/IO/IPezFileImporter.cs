/*
 * Contract for starting an import, either with no input or from a dropped file's path.
 */
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces.IO
{
    public interface IPezFileImporter : IFunctionality
    {
        Task Import();
        Task ImportDroppedPezFile(string pezFilePath);
    }
}
