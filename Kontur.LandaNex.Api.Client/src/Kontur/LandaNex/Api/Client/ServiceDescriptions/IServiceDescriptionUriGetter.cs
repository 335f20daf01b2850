using System;

namespace Kontur.LandaNex.Api.Client.ServiceDescriptions
{
    /// <summary>
    /// Gives the address that the API's service description names for a relation.
    /// </summary>
    public interface IServiceDescriptionUriGetter
    {
        Uri Get(string relation);
    }
}
