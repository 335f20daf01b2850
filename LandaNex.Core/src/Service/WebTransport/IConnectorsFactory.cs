/*
 * Creates HTTP connectors for a server account with an exception handler. The general method takes
 * an authenticator type that defaults to Sid. CreateHttpConnectorWithSID also takes a callback
 * that receives a Uri and an Exception.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Auth.Authenticators;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport.Http;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    public interface IConnectorsFactory
    {
        IHttpConnector CreateHttpConnector(
            IServerAccount account,
            IHttpExceptionHandler httpExceptionHandler,
            AuthenticatorType authenticatorType = AuthenticatorType.Sid);
        IHttpConnector CreateHttpConnectorWithSID([NotNull] IServerAccount account, Action<Uri, Exception> logException, IHttpExceptionHandler httpExceptionHandler);
    }
}
