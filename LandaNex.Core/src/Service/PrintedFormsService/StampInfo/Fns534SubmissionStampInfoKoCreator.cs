/*
 * Stamp-info creator for Fns534Submission document circulations. The result document is the latest
 * document of either acceptance-result type, as chosen by the base class's FindLatestDocument. A
 * positive acceptance result maps to Success and anything else to Failed.
 */
using System;
using System.Linq;
using KE.API.FSprinterV3.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.StampInfo
{
    public class Fns534SubmissionStampInfoKoCreator : StampInfoKoCreatorBase
    {
        public override DCType DCType
        {
            get { return DCType.Fns534Submission; }
        }

        protected override IDocument FindResultDocument(IDC dc)
        {
            // Matching uses the exact runtime type, so subclasses of the two acceptance-result
            // types would not be found.
            return FindLatestDocument(dc, document => acceptanceResultDocumentGroup.Contains(document.GetType()));
        }

        protected override ProtocolStatus GetProtocolStatus(IDocument document)
        {
            // Only the positive type gives Success. The negative type, or any other document
            // passed in, gives Failed.
            if (document is AcceptanceResultPositiveDocument)
                return ProtocolStatus.Success;
            return ProtocolStatus.Failed;
        }

        private readonly Type[] acceptanceResultDocumentGroup = { typeof(AcceptanceResultPositiveDocument), typeof(AcceptanceResultNegativeDocument) };
    }
}
