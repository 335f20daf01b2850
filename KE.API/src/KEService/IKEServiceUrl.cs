using System;

namespace KE.API.KEService
{
    /// <summary>
    /// The address of a server's root service description.
    /// </summary>
    public interface IKEServiceUrl
    {
        Uri BuildKEServiceUri(string serverName);
    }
}
