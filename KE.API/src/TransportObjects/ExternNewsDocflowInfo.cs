/*
 * The docflow a news item refers to: its identifier and kind.
 */
namespace KE.API.TransportObjects
{
    public class ExternNewsDocflowInfo
    {
        public ExternUuid Id { get; set; }

        public ExternDocFlowEnum Type { get; set; }
    }
}
