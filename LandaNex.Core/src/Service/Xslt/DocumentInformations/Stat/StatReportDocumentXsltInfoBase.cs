/*
 * Common base for statistics report infos. It fixes the DC type to StatReportDC for every subclass
 * and, on each transformation, asks the injected IStatReportXsltParamsExtractor for the stylesheet
 * parameters.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Base;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Stat
{
    public abstract class StatReportDocumentXsltInfoBase : BuiltInDocumentXsltInfoBase
    {
        /// <summary>
        /// Single-type form: wraps the type into a one-element array and delegates to the array
        /// constructor.
        /// </summary>
        protected StatReportDocumentXsltInfoBase(Type documentType, string xslt, XsltTransformationType xsltTransformationResultType, IStatReportXsltParamsExtractor paramsExtractor)
            : this(new[] {documentType}, xslt, xsltTransformationResultType, paramsExtractor)
        {
        }

        protected StatReportDocumentXsltInfoBase(Type[] documentTypes, string xslt, XsltTransformationType xsltTransformationResultType, IStatReportXsltParamsExtractor paramsExtractor)
            : base(typeof(StatReportDC), documentTypes, xslt, xsltTransformationResultType)
        {
            this.paramsExtractor = paramsExtractor;
        }

        /// <summary>
        /// The document's DC is cast to IStatReportDC, so a DC of another kind throws
        /// InvalidCastException.
        /// </summary>
        public override Dictionary<string, object> ExtractXsltTransformationParams(IDocument document)
        {
            return paramsExtractor.GetParams((IStatReportDC)document.DC);
        }

        private readonly IStatReportXsltParamsExtractor paramsExtractor;
    }
}
