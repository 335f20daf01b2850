using System;
using System.Text;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    /// <summary>
    /// The same value always gives the same Guid: the MD5 hash of its UTF-8 bytes.
    /// </summary>
    public class GuidGenerator : IGuidGenerator
    {
        public Guid GenerateFrom(string value)
        {
            if(value == null)
                throw new ArgumentNullException(nameof(value));
            using(var md5 = System.Security.Cryptography.MD5.Create())
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(value)));
        }
    }
}
