using System;

namespace KE.API.ApiKeyProviders
{
    /// <summary>
    /// The key the client sends to the Extern API in the X-Kontur-Apikey header. The product's own key was not handed
    /// over with the sources (it stands as a placeholder in AuthV5Client too), so an empty key is sent.
    /// </summary>
    public class ExternApiKeyProvider : IApiKeyProvider
    {
        [Obsolete("jdoe думает как это делать лучше. Все вопросы к нему :)")]
        public bool UseApiKey => true;

        public Guid GetApiKey()
        {
            return Guid.Empty;
        }
    }
}
