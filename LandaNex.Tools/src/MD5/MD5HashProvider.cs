/*
 * Computes MD5 digests of byte arrays and wraps each 16-byte result in MD5Hash. One
 * MD5CryptoServiceProvider is created per instance and reused for every Get call.
 */
using System;
using System.Security.Cryptography;

using TelnoVik.GARLENOR.Core;

namespace TelnoVik.GARLENOR.LandaNex.Tools.MD5
{
    public class MD5HashProvider : IMD5HashProvider
    {
        public MD5HashProvider()
        {
            provider = new MD5CryptoServiceProvider();
        }

        public MD5Hash Get(byte[] content)
        {
            // Null is rejected here, while an empty array is hashed like any other.
            if (content == null)
                throw new ArgumentNullException("content");
            return new MD5Hash(provider.ComputeHash(content));
        }

        private readonly MD5CryptoServiceProvider provider;
    }
}
