/*
 * Minimal view-model contract that exposes only a string Id.
 */
namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    public interface ILorvinoViewModel
    {
        string Id { get; }
    }
}
