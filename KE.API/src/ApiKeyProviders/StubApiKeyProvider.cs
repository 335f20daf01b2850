using System;

namespace KE.API.ApiKeyProviders
{
    /// <summary>
    /// Sends no API key: UseApiKey is false and the key is empty.
    /// </summary>
    public class StubApiKeyProvider : IStubApiKeyProvider
    {
        [Obsolete("jdoe думает как это делать лучше. Все вопросы к нему :)")]
        public bool UseApiKey => false;

        public Guid GetApiKey()
        {
            return Guid.Empty;
        }
    }
}
