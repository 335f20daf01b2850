using System;

using KE.API.Tools;

namespace KE.API.TransportObjects
{
    /// <summary>
    /// An identifier as the Extern API gives it, a URN such as "urn:uuid:{guid}".
    /// </summary>
    public class ExternUrn
    {
        public string Value { get; set; }

        public Guid GuidValue => Guid.Parse(new LandaNexUrnDecoder().Decode(Value));

        public override string ToString()
        {
            return Value;
        }
    }
}
