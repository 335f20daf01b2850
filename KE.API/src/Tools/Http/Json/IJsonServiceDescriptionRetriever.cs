using System;

namespace KE.API.Tools.Http.Json
{
    public interface IJsonServiceDescriptionRetriever
    {
        /// <summary>
        /// Reads the description at uri. With useCache an earlier answer for the same uri and type is reused; with
        /// throwOnError false a failure gives null.
        /// </summary>
        T Get<T>(Uri uri, IHttpRequestParams requestParams = null, bool useCache = false, bool throwOnError = true) where T : class;
    }
}
