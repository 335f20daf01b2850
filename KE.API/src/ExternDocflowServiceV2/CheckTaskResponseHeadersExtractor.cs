/*
 * Copies from a check task's response headers only the trace id header, into a case-insensitive
 * dictionary.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace KE.API.ExternDocflowServiceV2
{
    public class CheckTaskResponseHeadersExtractor : ICheckTaskResponseHeadersExtractor
    {
        public IDictionary<string, string> Extract(WebHeaderCollection headers)
        {
            // Matching ignores case, so later lookups may use any letter case.
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // If the headers are null or have no trace id, the result is an empty dictionary.
            var traceId = headers?[Tools.Http.HttpResponseHeader.XKonturTraceId];
            if(traceId != null)
                result[Tools.Http.HttpResponseHeader.XKonturTraceId] = traceId;
            return result;
        }
    }
}
