/*
 * Imports under a given title as an awaitable task; this interface carries no [InheritedExport].
 */
using System.Threading.Tasks;

namespace JalleRio.Windows.Core.Interfaces.Migration
{
    public interface IPezStructureMigrationSession
    {
        Task Import(string title);
    }
}
