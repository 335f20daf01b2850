using System;
using System.IO;

namespace TelnoVik.GARLENOR.Cryptography.Tests
{
    /// <summary>
    /// Files made once with openssl: two self-signed P-256 certificates (c1.der serial 1001,
    /// c2.der serial 1002), detached CMS signatures of content.txt by each (sig1.p7s, sig2.p7s),
    /// and one by both (sig12.p7s).
    /// </summary>
    internal static class TestData
    {
        public static byte[] Read(string name)
        {
            return File.ReadAllBytes(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", name));
        }
    }
}
