namespace KE.API.TransportObjects
{
    /// <summary>
    /// How the content of a transport package document is compressed.
    /// </summary>
    public enum ExternCompressionEnum
    {
        None,
        GZip,
        PKZip,
        Deflate
    }
}
