/*
 * The body of both meta calls: a list of name and value items.
 */
namespace Kontur.LandaNex.Api.Client.V1.Docflows.POCOs
{
    public class DCMetaDTO
    {
        public DCMetaItemDTO[] Items { get; set; }
    }
}
