using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace Server
{
    /// <summary>
    /// Encodes names and passwords before they are sent to the server.
    /// </summary>
    static class Identifier
    {
        /// <summary>
        /// The texts this process has encoded with SHA256, by their hash, so decodeSHA256 can give
        /// them back.
        /// </summary>
        private static Dictionary<string, string> sha256Texts = new Dictionary<string, string>();

        public static string encode(IdentifierType type, string text)
        {
            if (type == IdentifierType.PRIME_UTF8)
            {
                return MyCryptography.encode(text);
            }

            string hash = Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
            lock (sha256Texts)
            {
                sha256Texts[hash] = text;
            }
            return hash;
        }

        public static string decodeSHA256(string hash)
        {
            lock (sha256Texts)
            {
                return sha256Texts[hash];
            }
        }
    }
}
