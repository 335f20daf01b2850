using System.Collections.Generic;
using System.Net;

namespace KE.API.ExternDocflowServiceV2
{
    /// <summary>
    /// Picks from a response the headers a check task keeps (such as the trace id).
    /// </summary>
    public interface ICheckTaskResponseHeadersExtractor
    {
        IDictionary<string, string> Extract(WebHeaderCollection headers);
    }
}
