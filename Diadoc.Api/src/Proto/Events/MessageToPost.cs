using System.Collections.Generic;

namespace Diadoc.Api.Proto.Events
{
    /// <summary>
    /// A message from one box to another with its attachments.
    /// </summary>
    public class MessageToPost
    {
        public string FromBoxId { get; set; }

        public string ToBoxId { get; set; }

        public List<NonformalizedAttachment> NonformalizedDocuments { get; } = new List<NonformalizedAttachment>();

        public void AddAttachment(NonformalizedAttachment attachment)
        {
            NonformalizedDocuments.Add(attachment);
        }
    }
}
