/*
 * Runs the abonents service's account lookup against a hand-made HttpListener that serves three
 * XML documents, chosen by request path. The service reads the user list from the invoker's
 * address, then follows the organizations and organizationsStat links found in the user entry. The
 * test checks that urn-prefixed ids are decoded into Guids and plain values. It also checks that
 * each of the three requests carried the scheme header with the value http.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using KE.API.AbonentsService;
using KE.API.AbonentsService.OrganizationStatInfo;
using KE.API.AbonentsService.Users;
using KE.API.Auth.Authenticators;
using KE.API.Auth.Tools;
using KE.API.Tools;
using KE.API.Tools.Http;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;
using Xunit;

namespace KE.API.Tests
{
    public class KEAbonentsHttpServiceTests
    {
        /// <summary>
        /// Reports an authentication failure only when the response is an HttpWebResponse with
        /// status 401; any other status, or no HTTP response, gives false through the
        /// null-conditional.
        /// </summary>
        private class UnauthorizedStatusDetector : IAuthenticationExceptionDetector
        {
            public bool IsAuthenticationException(WebException webException)
            {
                return (webException.Response as HttpWebResponse)?.StatusCode == HttpStatusCode.Unauthorized;
            }
        }

        // GetAccountInfo reads XML only; the JSON serializer is required by the constructor but not used.
        private class UnusedJsonSerializer : IJsonSerializerWrapper
        {
            /// <summary>
            /// Every member throws, so any JSON call made during the lookup would fail the test.
            /// </summary>
            public byte[] Serialize(object objectToSerialize) => throw new NotSupportedException();
            public string SerializeToJson(object objectToSerialize) => throw new NotSupportedException();
            public T Deserialize<T>(string jsonString) => throw new NotSupportedException();
            public T Deserialize<T>(Stream stream) => throw new NotSupportedException();
            public T Deserialize<T>(IData data) => throw new NotSupportedException();
            public T Deserialize<T>(IDataWithSize data) => throw new NotSupportedException();
            public T DeserializeSafely<T>(byte[] data) => throw new NotSupportedException();
        }

        [Fact]
        public void GetAccountInfoFollowsTheUserLinksAndDecodesIds()
        {
            var port = FreePort();
            // The same loopback root serves as the listener prefix and appears inside the served
            // XML links, so the hrefs the service follows lead back to this listener.
            var root = $"http://127.0.0.1:{port}/";
            var abonent = Guid.NewGuid();
            var user = Guid.NewGuid();
            var organization = Guid.NewGuid();
            // Keyed by Url.AbsolutePath; ids are given as urn:uuid:, urn:inn: and urn:kpp: values
            // that the adapters' decoder must turn into bare values.
            var documents = new System.Collections.Generic.Dictionary<string, string>
                {
                    ["/users"] = $"<users><user><id>urn:uuid:{user}</id><abonent id=\"urn:uuid:{abonent}\"/><mainOrganization id=\"urn:uuid:{organization}\"/>" +
                                 $"<link rel=\"organizations\" href=\"{root}organizations\"/><link rel=\"organizationsStat\" href=\"{root}stat\"/></user></users>",
                    ["/organizations"] = $"<organizations><organization><id>urn:uuid:{organization}</id><details><inn>urn:inn:6699000000</inn><kpp>urn:kpp:669901001</kpp>" +
                                         "<fullName>ООО Тест</fullName></details></organization></organizations>",
                    ["/stat"] = $"<organizations><organization><id>urn:uuid:{organization}</id><okpo>12345678</okpo></organization></organizations>"
                };
            using(var listener = new HttpListener())
            {
                listener.Prefixes.Add(root);
                listener.Start();
                // Serves exactly documents.Count (three) requests in arrival order and joins each
                // request's scheme header; a path missing from the dictionary throws
                // KeyNotFoundException, which faults the task and surfaces when served.Result is
                // read.
                var served = Task.Run(() =>
                    {
                        var schemes = new StringBuilder();
                        for(var i = 0; i < documents.Count; i++)
                        {
                            var context = listener.GetContext();
                            // A missing header appends nothing, so the joined string then comes
                            // out shorter than httphttphttp.
                            schemes.Append(context.Request.Headers["X-Kontur-Scheme"]);
                            var body = Encoding.UTF8.GetBytes(documents[context.Request.Url.AbsolutePath]);
                            context.Response.ContentType = "application/xml";
                            context.Response.OutputStream.Write(body, 0, body.Length);
                            // Close completes the response, so the client's read of the body can
                            // finish.
                            context.Response.Close();
                        }
                        return schemes.ToString();
                    });

                // The connector uses the 401-only detector and the empty authenticator, so no
                // credentials are added to any of the three requests.
                var connector = new HttpConnectorBase(new UnauthorizedStatusDetector(), new EmptyAuthenticator(), null, 10000);
                var urnDecoder = new LandaNexUrnDecoder();
                // The three adapters share one urn decoder, and the invoker is bound to the /users
                // address where the lookup starts; with a null argument and a throwing JSON
                // serializer, only the XML path can succeed.
                var service = new KEAbonentsHttpService(connector, new UserInfoAdapter(urnDecoder), new OrganizationInfoAdapter(urnDecoder), new OrganizationStatInfoAdapter(urnDecoder),
                                                        new HttpConnectorInvoker(connector, new Uri(root + "users")), null, new UnusedJsonSerializer());

                var account = service.GetAccountInfo();

                Assert.Equal(abonent, account.AbonentId);
                Assert.Equal(user, account.UserId);
                Assert.Equal(organization, account.MainOrgId);
                var details = Assert.Single(account.OrganizationInformations).Details;
                // The organization Id stays a string and is compared with the Guid's default D
                // format (dashed).
                Assert.Equal(organization.ToString(), account.OrganizationInformations[0].Id);
                Assert.Equal("6699000000", details.Inn);
                Assert.Equal("669901001", details.Kpp);
                Assert.Equal("ООО Тест", details.FullName);
                Assert.Equal("12345678", Assert.Single(account.OrganizationStatInformations).Okpo);
                // Reading Result also waits for the listener task, so a failure on the server side
                // shows up here.
                Assert.Equal("httphttphttp", served.Result);
            }
        }

        /// <summary>
        /// Binding to port 0 lets the OS pick a free loopback port, which is released at once so
        /// the HttpListener can claim it.
        /// </summary>
        private static int FreePort()
        {
            var socket = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            var port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }
    }
}
