/*
 * Gets a session id for a certificate by running the two-step certificate login through the
 * client. The first call returns an encrypted key, which ICrypt decrypts with the same
 * certificate, and the result is posted to the approval link. A failure at either step ends in
 * AuthenticationException whose message names the failing step and its error code.
 */
using System;
using KE.API.Auth.Common;
using TelnoVik.GARLENOR.Cryptography;

namespace KE.API.Auth.Sid
{
    public class SessionIdProvider : ISessionIdProvider
    {
        public SessionIdProvider(Uri authServiceUri, IAuthV5Client authV5Client, ICrypt crypt)
        {
            if (authServiceUri == null)
                throw new ArgumentNullException("authServiceUri");
            this.authServiceUri = authServiceUri;
            if (authV5Client == null)
                throw new ArgumentNullException("authV5Client");
            this.authV5Client = authV5Client;
            if (crypt == null)
                throw new ArgumentNullException("crypt");
            this.crypt = crypt;
        }

        public string GetSessionId(Certificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException("certificate");

            string errorMessage;
            // The certificate is sent in serialized form, and the service URI is sent as text that
            // AuthByCert extends with its own path.
            var authByCertResponse = authV5Client.AuthByCert(authServiceUri.ToString(), certificate.Serialize());
            if (authByCertResponse.IsSuccessful)
            {
                var approveRequestAuth = authByCertResponse.ApproveRequest;
                var encryptedKey = approveRequestAuth.EncryptedKey;
                var decryptedKey = crypt.Decrypt(encryptedKey, certificate);
                // The approval target comes from the link in the first response, not from
                // authServiceUri.
                var approveCertResponse = authV5Client.ApproveCert(approveRequestAuth.Link.Href, decryptedKey);
                if (approveCertResponse.IsSuccessful)
                    return approveCertResponse.SessionId;
                errorMessage = "ApproveCert: " + GetAuthErrorMessage(approveCertResponse.ApproveCertError);
            }
            else
            {
                errorMessage = "AuthByCert: " + GetAuthErrorMessage(authByCertResponse.AuthByCertError, authByCertResponse.AuthByCertErrorMessage);
            }
            // Reached on either failure. For example, an AuthByCert failure with UnknownError and
            // an empty message ends the text with (AuthByCert: [UnknownError]).
            throw new AuthenticationException("Не удается получить sessionID (" + errorMessage + ")");
        }

        /// <summary>
        /// Puts the enum name in brackets and appends the server message only when it is not blank.
        /// ApproveCert passes no message, so its text is just the bracketed code.
        /// </summary>
        private string GetAuthErrorMessage(Enum errorCode, string errorMessage = null)
        {
            var errorMessageBuilder = string.Format("[{0}]", errorCode);
            if (!string.IsNullOrWhiteSpace(errorMessage))
                return errorMessageBuilder + " " + errorMessage;
            return errorMessageBuilder;
        }

        private readonly Uri authServiceUri;
        private readonly IAuthV5Client authV5Client;
        private readonly ICrypt crypt;
    }
}
