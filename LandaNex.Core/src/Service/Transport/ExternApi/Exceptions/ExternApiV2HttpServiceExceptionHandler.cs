/*
 * Turns a failed response from the second-version docflow API into a typed exception. The body is
 * parsed as a DocflowsApiError, without a logger. Its id is tested against four prefixes in turn,
 * each of which throws its own exception type. Unmatched ids, and responses with no parsed error,
 * fall back to ExternApiHttpServiceException.
 */
using System.Net;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions
{
    public class ExternApiV2HttpServiceExceptionHandler : IHttpExceptionHandler
    {
        public void OnExceptionReceived(WebException webException, byte[] responseData)
        {
            if (webException.Status != WebExceptionStatus.Success)
            {
                var error = DocflowsApiError.TryGetError(responseData);
                // Matching uses StartsWith, so ids carrying extra suffixes after a known prefix
                // still match. The first match in this order wins.
                if (error != null && error.Id != null)
                {
                    if (error.Id.StartsWith("urn:error:check:warrant-not-found"))
                        throw new WarrantNotFoundException(error, webException);
                    if (error.Id.StartsWith("urn:error:check:warrant-need-not-recognized"))
                        throw new WarrantNeedNotRecognizedException(error, webException);
                    if (error.Id.StartsWith("urn:error:docflow:validation:not-allowed-transaction"))
                        throw new NotAllowedTransactionException(error, webException);
                    if (error.Id.StartsWith("urn:error:docflow:validation:save-only-flag-mismatch"))
                        throw new SaveOnlyFlagMismatchException(error, webException);
                }
                throw new ExternApiHttpServiceException(error, webException);
            }
        }
    }
}
