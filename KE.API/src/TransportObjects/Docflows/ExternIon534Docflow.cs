/*
 * An ION request docflow: constructing it sets type Ion and it gives its date-confirmation
 * transaction and document URNs.
 */
namespace KE.API.TransportObjects.Docflows
{
    public class ExternIon534Docflow : ExternDocflow
    {
        public ExternIon534Docflow()
        {
            Type = ExternDocFlowEnum.Ion;
        }

        public override string DateConfirmationTransactionName => "urn:transaction:ion534-request";

        public override string DateConfirmationDocumentType => "urn:document:ion534-date-confirmation";
    }
}
