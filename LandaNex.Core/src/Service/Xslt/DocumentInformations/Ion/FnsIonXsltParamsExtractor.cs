/*
 * Builds stylesheet parameters for an ION DC from its request. It uses the same three parameter
 * names as the Fns534 submission extractor: organization title, INN/KPP, and a fixed description
 * literal. Unlike that extractor, it always sets all three keys.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Xslt.DocumentInformations.Ion
{
    public class FnsIonXsltParamsExtractor : IFnsIonXsltParamsExtractor
    {
        private const string XsltParamTaxPayerName = "NameNP";

        private const string XsltParamTaxPayerInnKpp = "INNNP";

        private const string XsltParamReportDescription = "ReportInfo";

        public Dictionary<string, object> GetParams(IFnsIonDC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));

            var request = dc.GetRequest();
            // A null organization title becomes an empty string, so the taxpayer name parameter is
            // never null.
            var orgTitle = request.OrganizationTitle;
            return new Dictionary<string, object>
                {
                    {XsltParamTaxPayerName, orgTitle ?? string.Empty},
                    {XsltParamTaxPayerInnKpp, request.GetInnKpp().ToString()},
                    {XsltParamReportDescription, "ИОН запрос"}
                };
        }
    }
}
