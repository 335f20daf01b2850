/*
 * Licence-supplementary description that maps FnsIonResponseDocument inside an FnsIonDC to the
 * FnsIonResponseSPKRToHTML stylesheet with HTML output. Matching is narrowed further to DCs whose
 * request has ServiceId 1. The parameters come from the injected extractor, which receives the
 * document itself.
 */
using System.Collections.Generic;

using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Properties;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Ion
{
    [UsedImplicitly]
    public class FnsIonResponseDocumentXsltInfo : LicenceSupplementaryDocumentXsltInfoBase
    {
        private readonly IFnsIonResponseDocumentXsltParamsExtractor fnsIonResponseDocumentXsltParamsExtractor;

        public FnsIonResponseDocumentXsltInfo([NotNull] IFnsIonResponseDocumentXsltParamsExtractor fnsIonResponseDocumentXsltParamsExtractor)
            : base(typeof(FnsIonDC), typeof(FnsIonResponseDocument), Resources.FnsIonResponseSPKRToHTML, XsltTransformationType.Html)
        {
            this.fnsIonResponseDocumentXsltParamsExtractor = fnsIonResponseDocumentXsltParamsExtractor ?? throw new System.ArgumentNullException(nameof(fnsIonResponseDocumentXsltParamsExtractor));
        }

        public override Dictionary<string, object> ExtractXsltTransformationParams(IDocument document)
        {
            if (document == null)
                throw new System.ArgumentNullException(nameof(document));

            // This cast relies on the accepted document, exactly an FnsIonResponseDocument,
            // implementing IFnsIonResponseDocument.
            return fnsIonResponseDocumentXsltParamsExtractor.GetParams((IFnsIonResponseDocument)document);
        }

        public override string Name => "FnsIonResponseDocument";

        protected override bool HasSuitableProperties(IDocument document)
        {
            // The cast is reached only after IsSuitableFor has matched an exact FnsIonDC. Requests
            // with any ServiceId other than 1 get no match from this description.
            return ((IFnsIonDC)document.DC).GetRequest().ServiceId == 1;
        }
    }
}
