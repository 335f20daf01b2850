using System;

namespace KE.API.TransportObjects
{
    /// <summary>
    /// A reference to another object (abonent, user, organization, docflow) as the Extern API v1 gives it.
    /// </summary>
    public class ExternUuidInAttribute : ExternUuid
    {
        public ExternUuidInAttribute()
        {
        }

        public ExternUuidInAttribute(Guid guidValue)
            : base(guidValue)
        {
        }
    }
}
