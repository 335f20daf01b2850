/*
 * Shared URI scheme names, the local host name and a reporting service host name, used for
 * building addresses.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public static class UriConstants
    {
        public const string Http = "http";
        public const string Https = "https";
        public const string Localhost = "localhost";
        public const string KEServiceHost = "reports-service.example";
    }
}
