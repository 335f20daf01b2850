/*
 * Builds HTTP connectors bound to one server account. Both creation methods first run the
 * certificate retriever's existence check on the account's certificate. They then create an
 * authenticator for the account through the authenticator factory and construct an HttpConnector
 * with it. The certificate's serial number and thumbprint and the account's abonent and user ids
 * are copied onto the connector, and the caller's exception handler is attached when one is given.
 * The methods differ only in the connector constructor they use and in whether the authenticator
 * type can be chosen.
 */
using JetBrains.Annotations;
using KE.API.Auth.Proxy;
using KE.API.Auth.Tools;
using KE.API.KEService;
using RoboContainer.Infection;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Soap.Standart;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Exceptions;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Soap;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.UriProviders;
using TelnoVik.GARLENOR.LandaNex.Core.Settings;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    public class ConnectorsFactory : IConnectorsFactory
    {
        private readonly IX509CertificateRetriever x509CertificateRetriever;
        private readonly IAuthenticationExceptionDetector authenticationExceptionDetector;
        private readonly IAuthenticatorFactory authenticatorFactory;
        private readonly IKEServiceUrl keServiceUrl;
        private readonly IProxyAuthenticationExceptionDetector proxyAuthenticationExceptionDetector;

        public ConnectorsFactory(IX509CertificateRetriever x509CertificateRetriever, IAuthenticationExceptionDetector authenticationExceptionDetector,
                                 IAuthenticatorFactory authenticatorFactory, IKEServiceUrl keServiceUrl,
                                 IProxyAuthenticationExceptionDetector proxyAuthenticationExceptionDetector)
        {
            this.x509CertificateRetriever = x509CertificateRetriever;
            this.authenticationExceptionDetector = authenticationExceptionDetector;
            this.authenticatorFactory = authenticatorFactory;
            this.keServiceUrl = keServiceUrl;
            this.proxyAuthenticationExceptionDetector = proxyAuthenticationExceptionDetector;
        }

        /// <summary>
        /// The authenticator type defaults to Sid; callers that need another scheme, such as Token,
        /// pass it explicitly. This connector gets only the authentication exception detector and
        /// the authenticator, with no settings or logging callback.
        /// </summary>
        public IHttpConnector CreateHttpConnector(IServerAccount account, IHttpExceptionHandler httpExceptionHandler, AuthenticatorType authenticatorType = AuthenticatorType.Sid)
        {
            // Done first, before the authenticator factory or the connector sees the account.
            x509CertificateRetriever.CheckCertificateExistence(account.Certificate);
            var certificate = account.Certificate;
            var connector = new HttpConnector(authenticationExceptionDetector, authenticatorFactory.Create(authenticatorType, account))
                {
                    CertSerialNumber = certificate.SerialNumber,
                    CertThumbprint = certificate.GetThumbprint(),
                    AbonentId = account.AbonentId,
                    UserId = account.UserId
                };
            // A null handler is allowed and means the connector gets no extra exception handler.
            if(httpExceptionHandler != null)
                connector.AddExceptionHandler(httpExceptionHandler);
            return connector;
        }

        /// <summary>
        /// Unlike CreateHttpConnector, the authenticator here is always Sid. The connector also
        /// receives the core settings from the LandaNexCoreSettingsProvider singleton and the
        /// logException callback, which takes a Uri and an exception.
        /// </summary>
        public IHttpConnector CreateHttpConnectorWithSID(IServerAccount account, Action<Uri, Exception> logException, IHttpExceptionHandler httpExceptionHandler)
        {
            x509CertificateRetriever.CheckCertificateExistence(account.Certificate);
            var connector = new HttpConnector(LandaNexCoreSettingsProvider.Instance.Settings,
                                              authenticationExceptionDetector,
                                              authenticatorFactory.Create(AuthenticatorType.Sid, account),
                                              logException)
                {
                    CertSerialNumber = account.Certificate.SerialNumber,
                    CertThumbprint = account.Certificate.GetThumbprint(),
                    AbonentId = account.AbonentId,
                    UserId = account.UserId
                };
            if(httpExceptionHandler != null)
                connector.AddExceptionHandler(httpExceptionHandler);
            return connector;
        }
    }
}
