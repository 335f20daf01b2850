namespace KE.API.Tools
{
    /// <summary>
    /// Converts between the services' URNs ("urn:uuid:…", "urn:inn:…") and bare values.
    /// </summary>
    public interface IKELiteUrnDecoder
    {
        /// <summary>
        /// The value without its "urn:&lt;kind&gt;:" prefix; a value that is no URN stays as it is.
        /// </summary>
        string Decode(string urn);

        /// <summary>
        /// The value with the prefix (for example "urn:uuid:"); a null prefix, or a value that already is a URN,
        /// leaves the value as it is.
        /// </summary>
        string Encode(string value, string prefix);
    }
}
