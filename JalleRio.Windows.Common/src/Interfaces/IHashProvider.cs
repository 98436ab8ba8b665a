namespace JalleRio.Windows.Common.Interfaces
{
    using System.ComponentModel.Composition;

    /// <summary>
    ///     An interface for hash code providers.
    /// </summary>
    [InheritedExport]
    public interface IHashProvider
    {
        /// <summary>
        ///     Calculates SHA1 of the specified string
        /// </summary>
        /// <param name="input">String to calculate SHA1 for</param>
        /// <returns>SHA1 of the specified string</returns>
        string CalculateHash(string input);

        /// <summary>
        /// Separate from CalculateHash; the interface does not say which algorithm this one uses.
        /// </summary>
        string CalculateSha(string input);
    }
}
