/*
 * Reads the service description found at a given address.
 */
using System;

using KE.API.Tools.Http.Json;

namespace Kontur.LandaNex.Api.Client.ServiceDescriptions
{
    public interface IServiceDescriptionClient
    {
        JsonServiceDescription Get(Uri uri);
    }
}
