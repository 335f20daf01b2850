namespace Diadoc.Api.Proto.Events
{
    /// <summary>
    /// A file of any format sent in a message.
    /// </summary>
    public class NonformalizedAttachment
    {
        public string FileName { get; set; }

        public SignedContent SignedContent { get; set; }
    }
}
