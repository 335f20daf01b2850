using System;

namespace KE.API
{
    /// <summary>
    /// Abonent, user and organization: whose behalf a request to the Extern services is made on.
    /// </summary>
    public class AUO
    {
        public AUO(Guid abonent, Guid user, Guid org)
        {
            Abonent = abonent;
            User = user;
            Org = org;
        }

        public Guid Abonent { get; }

        public Guid User { get; }

        public Guid Org { get; }

        public override string ToString()
        {
            return $"{User}@{Abonent}/{Org}";
        }
    }
}
