namespace JalleRio.Windows.Core.ViewModels.Interfaces
{
    /// <summary>
    /// A screen that carries only its caption.
    /// </summary>
    public interface ISpeedTestViewModel
    {
    }
}
