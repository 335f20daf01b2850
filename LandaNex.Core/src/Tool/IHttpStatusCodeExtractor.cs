/*
 * Extracts an HttpStatusCode from an exception, or returns null when none is available.
 */
using System;
using System.Net;
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tool
{
    public interface IHttpStatusCodeExtractor
    {
        HttpStatusCode? ExtractFrom([NotNull] Exception exception);
    }
}
