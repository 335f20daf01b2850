using System;

namespace KE.API.Tools.Http.Json
{
    public interface IJsonServiceDescriptionUriGetter
    {
        /// <summary>
        /// The address of the link with the given relation in the service description at the root address.
        /// </summary>
        Uri Get(string relation);
    }
}
