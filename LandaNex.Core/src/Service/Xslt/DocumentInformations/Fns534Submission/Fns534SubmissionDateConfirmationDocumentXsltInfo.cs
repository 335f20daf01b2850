/*
 * Binds DateConfirmationDocument inside an Fns534SubmissionDC to the DateConfirmationToText
 * stylesheet with HTML output. The stylesheet parameters come from the injected extractor, which
 * reads them from the document's DC rather than from the document.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Properties;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Fns534Submission
{
    [UsedImplicitly]
    public class Fns534SubmissionDateConfirmationDocumentXsltInfo : BuiltInDocumentXsltInfoBase
    {
        private readonly IFns534SubmissionXsltParamsExtractor paramsExtractor;

        public Fns534SubmissionDateConfirmationDocumentXsltInfo(IFns534SubmissionXsltParamsExtractor paramsExtractor)
            : base(typeof(Data.DocumentCirculations.Fns534Submission.Fns534SubmissionDC)
                , typeof(Data.DocumentCirculations.Fns534Base.DateConfirmationDocument)
                , Resources.DateConfirmationToText
                , XsltTransformationType.Html)
        {
            // The ION date-confirmation description uses the same resource. The two differ only in
            // DC type and in which extractor fills the parameters.
            this.paramsExtractor = paramsExtractor;
        }

        public override Dictionary<string, object> ExtractXsltTransformationParams(IDocument document)
        {
            // This cast relies on document.DC implementing IFns534SubmissionDC. For documents
            // accepted by IsSuitableFor, that DC is exactly an Fns534SubmissionDC.
            return paramsExtractor.GetParams((Data.DocumentCirculations.Fns534Submission.IFns534SubmissionDC)document.DC);
        }
    }
}
