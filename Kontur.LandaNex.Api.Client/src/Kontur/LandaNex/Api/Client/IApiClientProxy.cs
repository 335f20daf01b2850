using System;
using System.Net.Http;

namespace Kontur.LandaNex.Api.Client
{
    /// <summary>
    /// Sends one JSON request to the LandaNex API and reads the JSON answer; the caller gives the transport.
    /// </summary>
    public interface IApiClientProxy
    {
        T Get<T>(Uri uri);

        TOut Post<TIn, TOut>(Uri uri, TIn value);

        HttpResponseMessage Patch<TIn>(Uri uri, TIn value);
    }
}
