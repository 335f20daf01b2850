/*
 * Result of the certificate-approval step: a session id on success, or an error code on failure.
 */
namespace KE.API.Auth.Sid
{
    public struct ApproveCertResponse
    {
        private ApproveCertResponse(string sessionId)
            : this()
        {
            SessionId = sessionId;
        }

        private ApproveCertResponse(string sessionId, ApproveCertError approveCertError)
            : this()
        {
            SessionId = sessionId;
            ApproveCertError = approveCertError;
        }

        public static ApproveCertResponse CreateSuccessful(string sessionId)
        {
            return new ApproveCertResponse(sessionId);
        }

        public static ApproveCertResponse CreateError(ApproveCertError error)
        {
            return new ApproveCertResponse(null, error);
        }

        public bool IsSuccessful
        {
            // Success is judged only by a non-empty SessionId, so CreateSuccessful with a null or
            // empty id, or a default instance, reports failure. Successful results leave
            // ApproveCertError at its default value.
            get { return !string.IsNullOrEmpty(SessionId); }
        }

        public string SessionId { get; private set; }
        public ApproveCertError ApproveCertError { get; private set; }
    }
}
