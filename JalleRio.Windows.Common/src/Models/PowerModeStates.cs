namespace JalleRio.Windows.Common.Models
{
    /// <summary>
    /// Two power states; Resume is 0 and so the default.
    /// </summary>
    public enum PowerModeStates
    {
        Resume,
        Suspend
    }
}
