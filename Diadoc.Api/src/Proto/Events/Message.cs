namespace Diadoc.Api.Proto.Events
{
    /// <summary>
    /// A message as the service stored it.
    /// </summary>
    public class Message
    {
        public string MessageId { get; set; }

        public string FromBoxId { get; set; }

        public string ToBoxId { get; set; }
    }
}
