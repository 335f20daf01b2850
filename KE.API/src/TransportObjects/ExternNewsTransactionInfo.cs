/*
 * The transaction a news item refers to: its identifier and type.
 */
namespace KE.API.TransportObjects
{
    public class ExternNewsTransactionInfo
    {
        public ExternUuid Id { get; set; }

        public string Type { get; set; }
    }
}
