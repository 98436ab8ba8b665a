/*
 * MEF-exported contract that encrypts a string and decrypts it back to text.
 */
namespace JalleRio.Windows.Common.Interfaces
{
    using System.ComponentModel.Composition;

    [InheritedExport]
    public interface IDataProtector
    {
        string EncryptString(string input);

        string DecryptString(string encryptedData);
    }
}
