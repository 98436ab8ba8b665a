namespace JalleRio.Windows.Desktop.UserControls
{
    /// <summary>
    /// Represents the direction of hint message attached to field.
    /// </summary>
    public enum ErrorMessageDirection
    {
        /// <summary>
        /// The message pops up next to the field if it is in view port horizontally.
        /// </summary>
        Right = 0,

        /// <summary>
        /// The message pops up down under the field if the right position is blocked.
        /// </summary>
        Down = 1
    }
}
