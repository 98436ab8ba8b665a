/*
 * Hashes strings into uppercase hex text: CalculateHash uses MD5 and CalculateSha uses SHA-256,
 * both over the UTF-8 bytes of the input, and both pass the digest through ToHashString.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using JalleRio.Windows.Common.Interfaces;

namespace JalleRio.Windows.Desktop.Utils
{
    public class HashProvider: IHashProvider
    {
        public string CalculateHash(string input)
        {
            // Null or empty input gives null, not a hash of the empty string.
            if (String.IsNullOrEmpty(input))
            {
                return null;
            }

            using (MD5 md5 = MD5.Create())
            {
                // MD5 gives 16 bytes, so the result is always 32 hex characters.
                return md5.ComputeHash(Encoding.UTF8.GetBytes(input)).ToHashString();
            }

        }

        public string CalculateSha(string input)
        {
            // Whitespace-only input also returns null here, while CalculateHash still hashes it.
            if (string.IsNullOrWhiteSpace(input))
            {
                return null;
            }

            try
            {
                byte[] encryptedBytes = System.Text.Encoding.UTF8.GetBytes(input);
                SHA256CryptoServiceProvider sha256Provider = new SHA256CryptoServiceProvider();
                // SHA-256 gives 32 bytes, so the string is 64 hex characters.
                byte[] encryptedResultBytes = sha256Provider.ComputeHash(encryptedBytes);
                // Hash bytes are rendered as uppercase hex pairs.
                return encryptedResultBytes.ToHashString();
            }
            catch
            {
                // Any exception while encoding or hashing gives null instead of propagating.
                return null;
            }
        }
    }

    public static class HashExtensions
    {
        /// <summary>
        /// Concatenates uppercase hex pairs, e.g. bytes 0A FF become "0AFF".
        /// </summary>
        public static string ToHashString(this byte[] hashByteArray)
        {
            var seed = string.Empty;
            // BitConverter.ToString joins pairs with dashes; splitting and re-joining drops them,
            // and an empty array yields an empty string.
            var computedValue = BitConverter.ToString(hashByteArray).Split('-').Aggregate(seed, (current, chunk) => current + chunk);
            return computedValue;
        }
    }
}
