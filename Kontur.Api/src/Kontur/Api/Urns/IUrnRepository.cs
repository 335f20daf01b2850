using System;

namespace Kontur.Api.Urns
{
    /// <summary>
    /// Maps domain objects of the types it accepts to their URNs and back.
    /// </summary>
    public interface IUrnRepository
    {
        bool Accept(Type type);

        object Resolve(Type type, Urn urn);

        Urn GetUrn(Type type, object value);
    }
}
