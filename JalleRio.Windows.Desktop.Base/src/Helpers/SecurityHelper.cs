/*
 * Encrypts and decrypts strings with Windows DPAPI under the current user's scope, so only the
 * same Windows user account can decrypt what it encrypted. The ciphertext is stored as Base64
 * text.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;

namespace JalleRio.Windows.Desktop.Helpers
{
    public class SecurityHelper
    {
        /// <summary>
        /// Extra entropy passed to both Protect and Unprotect; decryption only succeeds with the
        /// same bytes that encryption used.
        /// </summary>
        private static readonly byte[] Entropy = Encoding.Unicode.GetBytes("Lorvino");

        public static string EncryptString(SecureString input)
        {
            // UTF-16 bytes of the plain text are protected, then Base64-encoded so the result can
            // be stored as a string.
            return Convert.ToBase64String(
                ProtectedData.Protect(
                    Encoding.Unicode.GetBytes(input.ToInsecureString()),
                    Entropy,
                    DataProtectionScope.CurrentUser)
                );
        }

        public static SecureString DecryptString(string encryptedData)
        {
            // Any failure, such as invalid Base64, another user's data or different entropy, lands
            // in the catch block.
            try
            {
                var decryptedData = ProtectedData.Unprotect(
                    Convert.FromBase64String(encryptedData),
                    Entropy,
                    DataProtectionScope.CurrentUser);
                return Encoding.Unicode.GetString(decryptedData).ToSecureString();
            }
            catch
            {
                // On failure the caller gets an empty SecureString rather than an exception, so an
                // empty result can mean either failure or empty input.
                return new SecureString();
            }
        }
    }
}
