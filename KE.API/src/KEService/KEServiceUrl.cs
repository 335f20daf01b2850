using System;

namespace KE.API.KEService
{
    /// <summary>
    /// Service discovery. Routes:
    ///   GET https://{serverName}/keservice/  (XML) &lt;service version="..."&gt;&lt;link rel="..." href="..."/&gt;...&lt;/service&gt;,
    ///   rels used by the core: landanex-api, actual-abonent-host, /rels/auth/obtain-token-by-au and other service links.
    /// </summary>
    public class KEServiceUrl : IKEServiceUrl
    {
        public Uri BuildKEServiceUri(string serverName)
        {
            if(string.IsNullOrEmpty(serverName))
                throw new ArgumentNullException(nameof(serverName));
            return new Uri("https://" + serverName + "/keservice/");
        }
    }
}
