/*
 * Document lookup for a report circulation that adds a generated check summary when none is stored
 * and check documents exist.
 */
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public class PfrDCDocumentsAccessor : DocumentsAccessor
    {
        public PfrDCDocumentsAccessor(IPFRReportDC dc, IList<IDocument> documents)
            : base(documents)
        {
            this.dc = dc;
        }

        public override List<TDocument> FindDocuments<TDocument>()
        {
            var documents = base.FindDocuments<TDocument>();
            // The stub is added only when no stored summary exists and TDocument is the stub type
            // or one of its bases or interfaces, which is also what makes the cast below succeed;
            // each such call generates a new stub.
            if (base.FindDocuments<PFRChecksSummaryDocumentStub>().Count == 0
                && typeof(TDocument).IsAssignableFrom(typeof(PFRChecksSummaryDocumentStub)))
            {
                var checkSummaryDocument = CreateCheckSumDocumentIfCan();
                if (checkSummaryDocument != null)
                    documents.Add((TDocument)checkSummaryDocument);
            }
            return documents;
        }

        private IDocument CreateCheckSumDocumentIfCan()
        {
            var checkDocuments = base.FindDocuments<ICheckDocument>().ToList();
            if (checkDocuments.Count > 0)
            {
                // Login details are included only when the circulation has an account; otherwise
                // the generator receives null.
                var reportLoginInfo = dc.Account != null ? new PFRReportLoginInfo(dc) : null;

                var pfrCheckResults = new PFRCheckResultsSummaryGenerator(checkDocuments);
                var text = pfrCheckResults.GetLocalCheckDCResults(reportLoginInfo).Nl2br().Encode(RussianEncodings.Enc1251);

                return new PFRChecksSummaryDocumentStub(dc, text);
            }

            return null;
        }

        private readonly IPFRReportDC dc;
    }
}
