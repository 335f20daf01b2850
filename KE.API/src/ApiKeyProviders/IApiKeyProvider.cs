/*
 * Contract that tells whether an API key applies and supplies that key as a Guid.
 */
using System;

using JetBrains.Annotations;

namespace KE.API.ApiKeyProviders
{
    public interface IApiKeyProvider
    {
        [Obsolete("jdoe думает как это делать лучше. Все вопросы к нему :)")]
        bool UseApiKey { get; }

        Guid GetApiKey();
    }
}
