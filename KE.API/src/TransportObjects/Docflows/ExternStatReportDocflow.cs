/*
 * A statistics report docflow: constructing it sets type Stat and it gives the URNs of its
 * date-confirmation transaction and document type.
 */
namespace KE.API.TransportObjects.Docflows
{
    public class ExternStatReportDocflow : ExternDocflow
    {
        public ExternStatReportDocflow()
        {
            Type = ExternDocFlowEnum.Stat;
        }

        public override string DateConfirmationTransactionName => "urn:transaction:statreport-report";

        public override string DateConfirmationDocumentType => "urn:document:statreport-date-confirmation";
    }
}
