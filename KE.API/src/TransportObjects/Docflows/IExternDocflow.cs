/*
 * Declares what an external docflow exposes: its kind, a link lookup keyed by transaction type
 * string, and the names used for date confirmation.
 */
using KE.API.Tools.Http.Xml;

namespace KE.API.TransportObjects.Docflows
{
    public interface IExternDocflow 
    {
        Link GetTransationLink(string transactionType);
        ExternDocFlowEnum Type { get; set; }
        string DateConfirmationTransactionName { get; }
        string DateConfirmationDocumentType { get; }
    }
}
