/*
 * Checks three HTTP clients against a LocalHttpServer that answers with one canned status and
 * body: the access-rights service, certificate sign-in and the bare connector. Each test makes a
 * single call, waits for the server to finish, and then checks both the parsed result and the one
 * request line the server recorded.
 */
using System;
using System.Net;
using KE.API.AccessRights;
using KE.API.Auth.Authenticators;
using KE.API.Auth.Common;
using KE.API.Auth.Sid;
using KE.API.Auth.Tools;
using KE.API.Tools.Http;
using Xunit;

namespace KE.API.Tests
{
    public class HttpServicesTests
    {
        /// <summary>
        /// Each call builds a new connector with the empty authenticator, so requests go out
        /// without credentials.
        /// </summary>
        private static HttpConnectorBase CreateConnector()
        {
            return new HttpConnectorBase(new AuthenticationExceptionDetector(), new EmptyAuthenticator(), null, 10000);
        }

        [Fact]
        public void AccessRightsAreReadFromTheFilledTemplate()
        {
            using(var server = new LocalHttpServer((200, "{\"gfv\":\"5\",\"access-rights\":[\"send\",\"sign\"]}")))
            {
                var abonent = Guid.NewGuid();
                var user = Guid.NewGuid();
                var organization = Guid.NewGuid();
                // The placeholders are filled from the call arguments; the recorded path shows the
                // Guids in N format (32 hex digits, no dashes) and the gfv argument 5 written as
                // 5.
                var service = new AccessRightsHttpService(CreateConnector(), server.Root + "rights/{abonId}/{userId}/{orgId}?gfv={gfv}", new NewtonsoftJsonSerializer());

                var rights = service.GetAccessRights(abonent, user, organization, 5);

                // Waiting first makes sure the listener task has finished adding to Requests
                // before it is read.
                server.WaitServed();
                Assert.Equal(new[] {"send", "sign"}, rights);
                Assert.Equal($"GET /rights/{abonent:N}/{user:N}/{organization:N}?gfv=5", Assert.Single(server.Requests));
            }
        }

        [Fact]
        public void RefusedCertificateSignInGivesTheServiceErrorCode()
        {
            using(var server = new LocalHttpServer((403, "{\"Code\":202}")))
            {
                var client = new AuthV5Client(CreateConnector(), new NewtonsoftJsonSerializer());

                // The client appends authenticate-by-cert?free=false to the given base address and
                // sends a POST, as the recorded request line shows.
                var response = client.AuthByCert(server.Root + "auth", new byte[] {1, 2, 3});

                server.WaitServed();
                Assert.False(response.IsSuccessful);
                // A 403 with body Code 202 is expected to come back as an unsuccessful response
                // with CertNotValid rather than as a thrown exception.
                Assert.Equal(AuthByCertError.CertNotValid, response.AuthByCertError);
                Assert.Equal("POST /auth/authenticate-by-cert?free=false", Assert.Single(server.Requests));
            }
        }

        [Fact]
        public void UnauthorizedWithoutCredentialsThrowsWebExceptionCarryingAuthenticationException()
        {
            using(var server = new LocalHttpServer((401, "{}")))
            {
                // A 401 is expected to surface from Invoke as a WebException whose inner exception
                // is AuthenticationException.
                var exception = Assert.Throws<WebException>(() => CreateConnector().Invoke(new Uri(server.Root + "users")));

                server.WaitServed();
                Assert.IsType<AuthenticationException>(exception.InnerException);
            }
        }
    }
}
