/*
 * Holds a pair of character maps for the SimpleCipher code, one used to encode and one to decode.
 */
using System;
using System.Collections.Generic;

namespace SimpleCipher
{
    /// <summary>
    /// <para> Class used to represent the key used to encrypt and decrypt the messages. </para>
    /// </summary>
    [Serializable]
    public class CipherKey
    {
        private Dictionary<char, char> cipherEncodeKey;
        private Dictionary<char, char> cipherDecodeKey;


        /// <summary>
        /// Stores both maps as given; nothing checks that decode is the inverse of encode.
        /// </summary>
        public CipherKey(Dictionary<char, char> encode, Dictionary<char, char> decode)
        {
            CipherEncodeKey = encode;
            CipherDecodeKey = decode;
        }

        /// <summary>
        /// Shares the existing key's dictionary objects rather than copying them, so changing an
        /// entry through either key changes both.
        /// </summary>
        public CipherKey(CipherKey existingKey)
        {
            CipherEncodeKey = existingKey.CipherEncodeKey;
            CipherDecodeKey = existingKey.CipherDecodeKey;
        }

        public Dictionary<char, char> CipherEncodeKey { get { return cipherEncodeKey; } set { cipherEncodeKey = value; } }
        public Dictionary<char, char> CipherDecodeKey { get { return cipherDecodeKey; } set { cipherDecodeKey = value; } }
    }
}
