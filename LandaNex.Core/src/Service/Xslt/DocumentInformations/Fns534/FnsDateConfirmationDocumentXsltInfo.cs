/*
 * Describes how a DateConfirmationDocument in an Fns534ReportDC circulation is rendered to HTML.
 * The stylesheet parameters come from the injected IFnsReportXsltParamsExtractor, which builds
 * them from the document's circulation.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Fns534
{
    [UsedImplicitly]
    public class FnsDateConfirmationDocumentXsltInfo : BuiltInDocumentXsltInfoBase
    {
        public FnsDateConfirmationDocumentXsltInfo(IFnsReportXsltParamsExtractor paramsExtractor)
            : base(typeof(Fns534ReportDC), typeof(DateConfirmationDocument), Properties.Resources.DateConfirmationToText, XsltTransformationType.Html)
        {
            this.paramsExtractor = paramsExtractor;
        }

        /// <summary>
        /// Casts the document's DC to IFnsReportDC, so a DC not implementing that interface throws
        /// InvalidCastException. The returned dictionary is whatever the extractor builds.
        /// </summary>
        public override Dictionary<string, object> ExtractXsltTransformationParams(IDocument document)
        {
            return paramsExtractor.GetParams((IFnsReportDC)document.DC);
        }

        private readonly IFnsReportXsltParamsExtractor paramsExtractor;
    }
}
