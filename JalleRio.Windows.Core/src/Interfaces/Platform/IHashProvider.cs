/*
 * Contract for turning a string into a hash string, through two separate methods.
 */
namespace JalleRio.Windows.Core.Interfaces.Platform
{
    public interface IHashProvider
    {
        string CalculateHash(string input);
        string CalculateSha(string input);
    }
}
