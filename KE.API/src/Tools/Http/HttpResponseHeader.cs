namespace KE.API.Tools.Http
{
    /// <summary>
    /// Names of response headers the client reads.
    /// </summary>
    public static class HttpResponseHeader
    {
        public const string XKonturTraceId = "X-Kontur-Trace-Id";
    }
}
