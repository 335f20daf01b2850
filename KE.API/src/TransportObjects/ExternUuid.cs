using System;

namespace KE.API.TransportObjects
{
    /// <summary>
    /// An identifier (of a transaction, document or signature) as the Extern API v1 gives it.
    /// </summary>
    public class ExternUuid
    {
        public ExternUuid()
        {
        }

        public ExternUuid(Guid guidValue)
        {
            GuidValue = guidValue;
        }

        public Guid GuidValue { get; set; }

        public override string ToString()
        {
            return GuidValue.ToString();
        }
    }
}
