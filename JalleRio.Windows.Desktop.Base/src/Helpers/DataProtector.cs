/*
 * Encrypts and decrypts strings with the Windows data protection API, tied to the current user
 * account and a fixed entropy value, and carries the cipher text as Base64.
 */
using System;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Desktop.Helpers
{
    public class DataProtector : IDataProtector
    {
        /// <summary>
        /// Both directions must use these same entropy bytes, or decryption fails.
        /// </summary>
        private static readonly byte[] Entropy = Encoding.Unicode.GetBytes("Lorvino");

        public string EncryptString(string input)
        {
            var secure = StringExtension.ToSecureString(input);
            return Convert.ToBase64String(ProtectedData.Protect(Encoding.Unicode.GetBytes(StringExtension.ToInsecureString(secure)), Entropy, DataProtectionScope.CurrentUser));
        }

        public string DecryptString(string encryptedData)
        {
            try
            {
                var data = Convert.FromBase64String(encryptedData);
                var decryptedData = ProtectedData.Unprotect(data, Entropy, DataProtectionScope.CurrentUser);
                return Encoding.Unicode.GetString(decryptedData);
            }
            catch
            {
                // Any failure, such as bad Base64, null input or data protected under another
                // user, gives null instead of an exception.
                return null;
            }
        }
    }
}
