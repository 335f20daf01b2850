/*
 * Builds request parameters for reporting API calls from JSON request defaults, adding every
 * supplied header as a custom header in the given order; a null header sequence yields just the
 * defaults.
 */
using System.Collections.Generic;
using KE.API.Tools.Http;
using Reporting.Api.Client.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting
{
    public class ReportingApiHttpRequestParamsCreator : IReportingApiHttpRequestParamsCreator
    {
        public IHttpRequestParams Create(IEnumerable<IHttpHeader> headers)
        {
            var httpRequestParams = HttpRequestParams.GetJsonHttpParams();
            if (headers != null)
                foreach (var header in headers)
                    httpRequestParams.AddCustomHeader(header.Name, header.Value);
            return httpRequestParams;
        }
    }
}
