/*
 * An FNS report docflow: constructing it sets its type and it gives the URNs of its
 * date-confirmation transaction and document type.
 */
namespace KE.API.TransportObjects.Docflows
{
    public class ExternFns534ReportDocflow : ExternDocflow
    {
        public ExternFns534ReportDocflow()
        {
            Type = ExternDocFlowEnum.Fns534Report;
        }

        public override string DateConfirmationTransactionName => "urn:transaction:report534-report";

        public override string DateConfirmationDocumentType => "urn:document:report534-date-confirmation";
    }
}
