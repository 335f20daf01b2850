namespace Diadoc.Api.Proto
{
    /// <summary>
    /// A box (mailbox of an organisation) of the service.
    /// </summary>
    public class Box
    {
        public string BoxId { get; set; }

        public string Title { get; set; }
    }
}
