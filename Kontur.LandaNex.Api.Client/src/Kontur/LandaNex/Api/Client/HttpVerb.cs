namespace Kontur.LandaNex.Api.Client
{
    /// <summary>
    /// The HTTP methods the API client sends; Name is the method as it goes on the wire.
    /// </summary>
    public sealed class HttpVerb
    {
        private HttpVerb(string name)
        {
            Name = name;
        }

        public static readonly HttpVerb Get = new HttpVerb("GET");
        public static readonly HttpVerb Post = new HttpVerb("POST");
        public static readonly HttpVerb Patch = new HttpVerb("PATCH");

        public string Name { get; }

        public override string ToString()
        {
            return Name;
        }
    }
}
