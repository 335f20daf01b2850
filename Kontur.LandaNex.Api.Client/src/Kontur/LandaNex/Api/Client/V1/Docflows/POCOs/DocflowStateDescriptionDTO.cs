/*
 * The state of a DocflowDTO, given as an array of transaction type strings.
 */
namespace Kontur.LandaNex.Api.Client.V1.Docflows.POCOs
{
    public class DocflowStateDescriptionDTO
    {
        public string[] TransactionTypes { get; set; }
    }
}
