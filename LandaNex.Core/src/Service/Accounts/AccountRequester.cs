/*
 * Asks the server for every account tied to a certificate through the V1 accounts client. HTTP
 * service failures are rethrown as an ApplicationException whose message carries the certificate
 * thumbprint and, when the error body parses, the server's own message. Other exceptions pass
 * through unchanged.
 */
using System;
using Kontur.Api.Errors;
using Kontur.LandaNex.Api.Client.V1;
using Kontur.LandaNex.Api.Client.V1.Accounts;
using Kontur.LandaNex.Api.Client.V1.Accounts.POCOs;
using TelnoVik.GARLENOR.LandaNex.Tools.Exceptions;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class AccountRequester : IAccountRequester
    {
        public AccountRequester([NotNull] IKELiteApiClientFactory landaNexApiClientFactory, [NotNull] IKELiteApiWebExceptionResponseParser landaNexApiWebExceptionResponseParser)
        {
            this.landaNexApiClientFactory = landaNexApiClientFactory ?? throw new ArgumentNullException(nameof(landaNexApiClientFactory));
            this.landaNexApiWebExceptionResponseParser = landaNexApiWebExceptionResponseParser ?? throw new ArgumentNullException(nameof(landaNexApiWebExceptionResponseParser));
        }

        /// <summary>
        /// Whitespace-only server names are rejected as well as null.
        /// </summary>
        public AccountsDto RequestFor(string serverName, Certificate certificate)
        {
            if (string.IsNullOrWhiteSpace(serverName))
                throw new ArgumentNullOrWhitespaceException(nameof(serverName));

            if (certificate == null)
                throw new ArgumentNullException(nameof(certificate));

            try
            {
                // Only HttpServiceException is caught; the validation errors above are thrown
                // before any request is made.
                return GetClient(serverName, certificate).GetAccounts();
            }
            catch (HttpServiceException exception)
            {
                // The original HttpServiceException is kept as the inner exception.
                throw new ApplicationException(GetExceptionMessage(exception, certificate), exception);
            }
        }

        /// <summary>
        /// When TryParse returns null, the message ends after the thumbprint; otherwise the parsed
        /// message is appended after a colon, in quotes.
        /// </summary>
        private string GetExceptionMessage(HttpServiceException exception, Certificate certificate)
        {
            var message = $"Ошибка при запросе пользователя по сертификату с отпечатком '{certificate.GetThumbprint()}'";
            var landaNexApiError = landaNexApiWebExceptionResponseParser.TryParse(exception.ResponseData);
            if (landaNexApiError != null)
                return $"{message}: '{landaNexApiError.Message}'";
            return message;
        }

        /// <summary>
        /// Builds the client for a ServerAccount whose three ids are Guid.Empty: the account ids
        /// are what this request returns, so none are available yet.
        /// </summary>
        private IAccountsClient GetClient(string serverName, Certificate certificate)
        {
            var serverAccount = new ServerAccount(serverName, certificate, default(Guid), default(Guid), default(Guid));
            return landaNexApiClientFactory.CreateFor(serverAccount)
                                         .V1
                                         .AccountsClient;
        }

        private readonly IKELiteApiClientFactory landaNexApiClientFactory;
        private readonly IKELiteApiWebExceptionResponseParser landaNexApiWebExceptionResponseParser;
    }
}
