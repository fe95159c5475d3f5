using System;
using System.Collections.Generic;
using System.Text;

namespace SimpleCipher
{
    /// <summary>
    /// <para> A substitution cipher over the characters SetCharacters sets. The substitution is the
    /// characters in an order drawn from the keys; the key in use is set with SetCipherKey. </para>
    /// </summary>
    public static class SimpleCipherManager
    {
        private static List<char> characters = new List<char>();
        private static CipherKey cipherKey;
        private static Random random = new Random();

        /// <summary>
        /// Sets the characters the cipher works on: letters and digits.
        /// </summary>
        public static void SetCharacters()
        {
            characters = new List<char>("abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789");
        }

        /// <summary>
        /// Shuffles the characters once for each key, seeded by that key, and maps each character to
        /// the one at its place in the shuffled order. The same keys always give the same key.
        /// </summary>
        public static CipherKey CreateSimpleCipherKey(int[] keys)
        {
            List<char> order = new List<char>(characters);
            if (keys != null)
            {
                foreach (int key in keys)
                {
                    ListShufflerExtensionMethods.SetSeed(key);
                    order.Shuffle();
                }
            }
            Dictionary<char, char> encode = new Dictionary<char, char>();
            Dictionary<char, char> decode = new Dictionary<char, char>();
            for (int i = 0; i < characters.Count; i++)
            {
                encode[characters[i]] = order[i];
                decode[order[i]] = characters[i];
            }
            return new CipherKey(encode, decode);
        }

        public static void SetCipherKey(CipherKey key)
        {
            cipherKey = key;
        }

        /// <summary>
        /// Five characters drawn at random from the characters.
        /// </summary>
        public static string RandomString5()
        {
            return FillWithRandom("", 5);
        }

        /// <summary>
        /// Characters outside the set are kept as they are.
        /// </summary>
        public static string EncodeMessage(string message)
        {
            return Substitute(message, cipherKey.CipherEncodeKey);
        }

        /// <summary>
        /// Appends random characters up to 32; a longer message is returned as it is.
        /// </summary>
        public static string FillWithRandomToString32(string message)
        {
            return FillWithRandom(message, 32);
        }

        public static string DecodeMessage(string message)
        {
            return Substitute(message, cipherKey.CipherDecodeKey);
        }

        private static string FillWithRandom(string message, int length)
        {
            StringBuilder sb = new StringBuilder(message);
            while (sb.Length < length)
            {
                sb.Append(characters[random.Next(characters.Count)]);
            }
            return sb.ToString();
        }

        private static string Substitute(string message, Dictionary<char, char> map)
        {
            StringBuilder sb = new StringBuilder(message.Length);
            foreach (char c in message)
            {
                char mapped;
                sb.Append(map.TryGetValue(c, out mapped) ? mapped : c);
            }
            return sb.ToString();
        }
    }
}
