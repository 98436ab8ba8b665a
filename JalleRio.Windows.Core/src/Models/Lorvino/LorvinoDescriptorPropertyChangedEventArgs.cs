/*
 * Extends PropertyChangedEventArgs with a flag telling LorvinoDescriptor listeners whether the
 * changed property belongs in the saved file.
 */
namespace JalleRio.Windows.Core.Models.Lorvino
{
    using System.ComponentModel;

    public class LorvinoDescriptorPropertyChangedEventArgs : PropertyChangedEventArgs
    {
        public LorvinoDescriptorPropertyChangedEventArgs(string propertyName, bool shouldPropertyPersistedToFile)
            : base(propertyName)
        {
            this.ShouldPropertyPersistedToFile = shouldPropertyPersistedToFile;
        }

        public bool ShouldPropertyPersistedToFile { get; }
    }
}
