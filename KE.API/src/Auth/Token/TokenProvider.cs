/*
 * The token is fetched from a fixed address and then decrypted locally: the response is parsed to
 * text, base64-decoded, and decrypted with the given certificate's key through ICrypt. The
 * certificate is used only for decryption and is not passed to the request.
 */
using System;

using KE.API.Tools.Http;

using TelnoVik.GARLENOR.Cryptography;

namespace KE.API.Auth.Token
{
    /// <summary>
    /// Asks the token address for a token encrypted to the certificate and decrypts it with the same
    /// certificate.
    /// </summary>
    public class TokenProvider : ITokenProvider
    {
        public TokenProvider(Uri tokenUri, IHttpConnectorBase httpConnector, ICrypt crypt, ITokenParser tokenParser)
        {
            this.tokenUri = tokenUri ?? throw new ArgumentNullException(nameof(tokenUri));
            this.httpConnector = httpConnector ?? throw new ArgumentNullException(nameof(httpConnector));
            this.crypt = crypt ?? throw new ArgumentNullException(nameof(crypt));
            this.tokenParser = tokenParser ?? throw new ArgumentNullException(nameof(tokenParser));
        }

        public byte[] GetToken(Certificate certificate)
        {
            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));
            // The parser returns the token as text, which must be base64; otherwise
            // Convert.FromBase64String throws a FormatException.
            var encryptedToken = tokenParser.Parse(httpConnector.Invoke(tokenUri).Data);
            // The decryption succeeds only if the token was encrypted to this certificate.
            return crypt.Decrypt(Convert.FromBase64String(encryptedToken), certificate);
        }

        private readonly Uri tokenUri;
        private readonly IHttpConnectorBase httpConnector;
        private readonly ICrypt crypt;
        private readonly ITokenParser tokenParser;
    }
}
