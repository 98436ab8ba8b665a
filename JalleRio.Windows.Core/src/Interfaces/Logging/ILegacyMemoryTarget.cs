namespace JalleRio.Windows.Core.Interfaces.Logging
{
    /// <summary>
    /// Marks a queue target of the legacy log stream.
    /// </summary>
    public interface ILegacyMemoryTarget : IMemoryTarget
    {
    }
}
