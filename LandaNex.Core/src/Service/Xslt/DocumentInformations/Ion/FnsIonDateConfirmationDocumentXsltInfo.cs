/*
 * Binds DateConfirmationDocument inside an FnsIonDC to the DateConfirmationToText stylesheet with
 * HTML output. The stylesheet parameters are produced by the injected ION extractor from the
 * document's DC.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Properties;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Ion
{
    [UsedImplicitly]
    public class FnsIonDateConfirmationDocumentXsltInfo : BuiltInDocumentXsltInfoBase
    {
        private readonly IFnsIonXsltParamsExtractor paramsExtractor;

        public FnsIonDateConfirmationDocumentXsltInfo(IFnsIonXsltParamsExtractor paramsExtractor)
            : base(typeof(Data.DocumentCirculations.ION.FnsIonDC)
                , typeof(Data.DocumentCirculations.Fns534Base.DateConfirmationDocument)
                , Resources.DateConfirmationToText
                , XsltTransformationType.Html)
        {
            // The Fns534 submission variant shares this resource. Only the DC type and the
            // extractor differ.
            this.paramsExtractor = paramsExtractor;
        }

        public override Dictionary<string, object> ExtractXsltTransformationParams(IDocument document)
        {
            // This cast relies on the accepted DC, exactly an FnsIonDC, implementing IFnsIonDC.
            return paramsExtractor.GetParams((Data.DocumentCirculations.ION.IFnsIonDC)document.DC);
        }
    }
}
