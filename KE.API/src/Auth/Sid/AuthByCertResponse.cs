/*
 * Result of the authenticate-by-certificate step, holding the approval request on success, or an
 * error code with an optional server message.
 */
namespace KE.API.Auth.Sid
{
    public struct AuthByCertResponse
    {
        private AuthByCertResponse(ApproveRequestAuthV5 approveRequest,
                                   AuthByCertError authByCertError,
                                   string authByCertErrorMessage)
            : this()
        {
            ApproveRequest = approveRequest;
            AuthByCertError = authByCertError;
            AuthByCertErrorMessage = authByCertErrorMessage;
        }

        public static AuthByCertResponse CreateSuccessful(ApproveRequestAuthV5 approveRequestAuthV5)
        {
            // Successful results still set AuthByCertError to UnknownError, so callers must read
            // IsSuccessful before trusting the error field.
            return new AuthByCertResponse(approveRequestAuthV5, AuthByCertError.UnknownError, null);
        }

        public static AuthByCertResponse CreateError(AuthByCertError error, string message = "")
        {
            // The error message defaults to an empty string rather than null.
            return new AuthByCertResponse(default(ApproveRequestAuthV5), error, message);
        }

        public bool IsSuccessful
        {
            // Success is judged only by a non-null EncryptedKey, so an OK response whose body
            // lacks the key counts as failed.
            get { return ApproveRequest.EncryptedKey != null; }
        }

        public ApproveRequestAuthV5 ApproveRequest { get; private set; }
        public AuthByCertError AuthByCertError { get; private set; }
        public string AuthByCertErrorMessage { get; private set; }
    }
}
