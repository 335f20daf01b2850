/*
 * Decides which web errors from rich reporting become exceptions. Non-HTTP failures and 2xx
 * responses pass silently; any other HTTP status raises ReportingHttpServiceException.
 */
using System.Net;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.RichReporting.Exceptions
{
    public class ReportingExceptionHandler : IReportingExceptionHandler
    {
        public void OnExceptionReceived(WebException webException, byte[] responseData)
        {
            // A WebException without an HttpWebResponse has no status code to judge, so it is
            // ignored here.
            if (webException.Response as HttpWebResponse == null)
                return;
            if (IsSuccessful((HttpWebResponse) webException.Response))
                return;
            throw new ReportingHttpServiceException(webException.Message, ((HttpWebResponse) webException.Response).StatusCode);
        }

        private static bool IsSuccessful(HttpWebResponse webResponse)
        {
            var httpCode = (int) webResponse.StatusCode;
            // Inclusive 2xx range: for example, 204 returns normally, while 404 leads to a throw
            // carrying NotFound.
            return httpCode >= 200 && httpCode <= 299;
        }
    }
}
