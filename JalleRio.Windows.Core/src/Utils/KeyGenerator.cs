/*
 * Generates random alphanumeric or lowercase hex keys from one shared static Random. It makes each
 * key unique by drawing again until the key is not in a case-insensitive set of existing keys.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;

namespace JalleRio.Windows.Core.Utils
{
	public class KeyGenerator: IKeyGenerator
	{
		private static readonly Random randomGenerator = new Random();
		private const string allowedCharacters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
		private const string hexCharacters = "abcdef0123456789";

		private const int LidLength = 10;
		private const int LorvinoHashLength = 8;

		public Lid GenerateNewLorvinoLid(IEnumerable<Lid> existingLids)
		{
			// Because the comparison ignores case, a new lid that matches an existing one apart
			// from letter case, such as "aB3" against "Ab3", is drawn again.
			var existingLidStrings = new HashSet<string>(existingLids.Select(x => x.Value), StringComparer.OrdinalIgnoreCase);
			var lidString = GenerateUniqueKey(existingLidStrings, () => GenerateRandomKey(LidLength));

			return Lid.Create(lidString);
		}

		public virtual string GenerateRandomKey(int length)
		{
			// Repeat yields length copies of the alphabet, and one random character is picked from
			// each; length 10 gives ten picks from 62 characters.
			return new string(Enumerable.Repeat(allowedCharacters, length).Select(a => a[randomGenerator.Next(allowedCharacters.Length)]).ToArray());
		}


		public virtual string GenerateRandomHexString(int length)
		{
			return new string(Enumerable.Repeat(hexCharacters, length).Select(a => a[randomGenerator.Next(hexCharacters.Length)]).ToArray());
		}

		public string GenerateNewLorvinoHash(params string[] existingHashes)
		{
			return GenerateUniqueHexKey(LorvinoHashLength, existingHashes);
		}

		public string GenerateUniqueHexKey(int length, params string[] existingKeys)
		{
			return GenerateUniqueKey(new HashSet<string>(existingKeys, StringComparer.OrdinalIgnoreCase), () => GenerateRandomHexString(length));
		}

		private TKeyType GenerateUniqueKey<TKeyType>(HashSet<TKeyType> existingKeys, Func<TKeyType> keyGeneratorFunc)
		{
			TKeyType resultKey;

			// Draws at least once and has no retry limit, so it keeps drawing for as long as each
			// key collides.
			do
			{
				resultKey = keyGeneratorFunc();
			} while (existingKeys.Contains(resultKey));

			return resultKey;
		}

	}
}
