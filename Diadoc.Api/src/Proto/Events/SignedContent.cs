namespace Diadoc.Api.Proto.Events
{
    /// <summary>
    /// A content and its detached CMS signature.
    /// </summary>
    public class SignedContent
    {
        public byte[] Content { get; set; }

        public byte[] Signature { get; set; }
    }
}
