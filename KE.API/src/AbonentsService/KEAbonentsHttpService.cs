/*
 * Reads account data from an HTTP abonents service by following links. The users endpoint is
 * queried first, the first returned user supplies link relations, and those links are fetched and
 * deserialized as XML or JSON documents. The users and admin-certificate invokers come
 * preconfigured with root URIs, while Request builds a fresh invoker for each followed link.
 * Fetched transport objects pass through the injected adapters before AccountInfo is built. Every
 * public call queries the users list again, so nothing is cached between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using KE.API.AbonentsService.CertificateInfo;
using KE.API.AbonentsService.OrganizationStatInfo;
using KE.API.AbonentsService.Organizatons;
using KE.API.AbonentsService.Permissions;
using KE.API.AbonentsService.Users;
using KE.API.Tools.Http;
using KE.API.Tools.Http.Xml;
using TelnoVik.GARLENOR.Cryptography;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Json;
using LinkExtensions = KE.API.Tools.Http.Xml.LinkExtensions;

namespace KE.API.AbonentsService
{
    public class KEAbonentsHttpService : IKEAbonentsHttpService
    {
        /// <summary>
        /// adminCertsInvoker is the only dependency not checked for null; a null value makes
        /// GetAdminsCertificates return an empty list.
        /// </summary>
        public KEAbonentsHttpService(IHttpConnectorBase httpConnector,
                                     IUserInfoAdapter userInfoAdapter,
                                     IOrganizationInfoAdapter organizationInfoAdapter,
                                     IOrganizationStatInfoAdapter organizationStatInfoAdapter,
                                     IHttpConnectorInvoker usersInvoker,
                                     IHttpConnectorInvoker adminCertsInvoker,
                                     IJsonSerializerWrapper jsonSerializerWrapper)
        {
            if (httpConnector == null)
                throw new ArgumentNullException("httpConnector");
            if (userInfoAdapter == null)
                throw new ArgumentNullException("userInfoAdapter");
            if (organizationInfoAdapter == null)
                throw new ArgumentNullException("organizationInfoAdapter");
            if (organizationStatInfoAdapter == null)
                throw new ArgumentNullException("organizationStatInfoAdapter");
            if (usersInvoker == null)
                throw new ArgumentNullException("usersInvoker");
            if (jsonSerializerWrapper == null)
                throw new ArgumentNullException("jsonSerializerWrapper");

            this.httpConnector = httpConnector;
            this.userInfoAdapter = userInfoAdapter;
            this.organizationInfoAdapter = organizationInfoAdapter;
            this.organizationStatInfoAdapter = organizationStatInfoAdapter;
            this.usersInvoker = usersInvoker;
            this.adminCertsInvoker = adminCertsInvoker;
            this.jsonSerializerWrapper = jsonSerializerWrapper;
        }

        public AccountInfo GetAccountInfo()
        {
            // The organizations and statistics documents are reached through links carried by the
            // first user, so the users request has to come first; both follow-up requests use the
            // XML default.
            var userInfo = GetFirstUser();
            var organizationInfoCollection = RequestDocument<OrganizationInfoCollection>(GetUserLink(userInfo, "organizations"));
            var organizationStatInfoCollection = RequestDocument<OrganizationStatInfoCollection>(GetUserLink(userInfo, "organizationsStat"));
            var userInfoAdapted = userInfoAdapter.FromTransport(userInfo);
            var organizationInfos = organizationInfoCollection.Organizations.Select(organizationInfoAdapter.FromTransport).ToArray();
            // A missing statistics document or a null OrganizationInfos array yields an empty
            // array, so AccountInfo always receives a non-null statistics array.
            var organizationStatInfos = organizationStatInfoCollection?.OrganizationInfos != null
                                            ? organizationStatInfoCollection.OrganizationInfos.Select(organizationStatInfoAdapter.FromTransport).ToArray()
                                            : new OrganizationStatInfo.OrganizationStatInfo[0];
            return new AccountInfo(userInfoAdapted, organizationInfos, organizationStatInfos);
        }

        /// <summary>
        /// Returns an empty list when no invoker was supplied, when the response body is absent or
        /// has zero size, or when the parsed document holds no entries; otherwise it wraps each
        /// entry's Content in a Certificate.
        /// </summary>
        public List<Certificate> GetAdminsCertificates()
        {
            if (adminCertsInvoker == null)
                return new List<Certificate>();

            var httpRequestParams = CreateHttpRequestParams(adminCertsInvoker.RootUri, "application/xml");
            var result = adminCertsInvoker.Invoke(httpRequestParams);
            if (result.Data == null || result.Data.Size == 0)
                return new List<Certificate>();

            var certificates = new DocumentSerializer<CertificateInfoCollection>().DeSerialize(result.Data);
            if (certificates == null || certificates.CertificateInfos == null || certificates.CertificateInfos.Length == 0)
                return new List<Certificate>();

            return certificates.CertificateInfos.Select(cert => new Certificate(cert.Content)).ToList();
        }

        /// <summary>
        /// Fetches the first user's permissions link as JSON and returns the distinct non-empty
        /// names; for example, items named read, read and an empty name give a set holding only
        /// read.
        /// </summary>
        public HashSet<string> GetPermissions()
        {
            // This overload calls GetFirstUser again, so it costs a separate users request before
            // the permissions request.
            var link = GetUserLink("permissions");
            var requestResult = RequestDocument<PermissionInfoCollection>(link, "application/json");
            // A null deserialized document yields an empty set instead of an exception.
            if (requestResult == null)
                return new HashSet<string>();

            return new HashSet<string>(requestResult.Items
                                                    .Where(x => !string.IsNullOrEmpty(x.PermissionName))
                                                    .Select(p => p.PermissionName));
        }

        /// <summary>
        /// Only application/json selects the JSON wrapper. Null or application/xml goes through
        /// DocumentSerializer, and any other type is already rejected by CreateHttpRequestParams
        /// inside Request.
        /// </summary>
        private TDocument RequestDocument<TDocument>(Link link, string contentType = null, byte[] content = null)
        {
            var result = Request(link, contentType, content);
            return contentType == "application/json"
                       ? jsonSerializerWrapper.Deserialize<TDocument>(result.Data)
                       : new DocumentSerializer<TDocument>().DeSerialize(result.Data);
        }

        private HttpResult Request(Link link, string contentType = null, byte[] content = null)
        {
            // new Uri throws on a null href and throws UriFormatException on a relative or
            // malformed href, so links must carry absolute addresses.
            var uri = new Uri(link.HRef);
            // A new invoker wraps the shared connector for each call, with the link's own URI as
            // its target.
            var invoker = new HttpConnectorInvoker(httpConnector, uri);
            var httpRequestParams = CreateHttpRequestParams(uri, contentType);
            return invoker.Invoke(httpRequestParams, content);
        }

        /// <summary>
        /// Convenience overload that fetches the users list again each time it is called.
        /// </summary>
        private Link GetUserLink(string linkRelation)
        {
            return GetUserLink(GetFirstUser(), linkRelation);
        }

        private Link GetUserLink(UserInfo userInfo, string linkRelation)
        {
            return LinkExtensions.GetLink(userInfo.Links, linkRelation);
        }

        /// <summary>
        /// Requests the users root as XML and uses whichever user the server lists first.
        /// </summary>
        private UserInfo GetFirstUser()
        {
            var httpRequestParams = CreateHttpRequestParams(usersInvoker.RootUri, "application/xml");
            var requestResult = usersInvoker.Invoke(httpRequestParams);
            var users = new DocumentSerializer<UserInfosCollection>().DeSerialize(requestResult.Data);
            // A null document, a null array and an empty array all raise ApplicationException,
            // whose message includes the users root URI.
            if (users == null || users.UserInfos == null || users.UserInfos.Length == 0)
                throw new ApplicationException(string.Format("Ошибка при запросе списка организаций с сервера {0}. Список пуст.", usersInvoker.RootUri));

            return users.UserInfos.First();
        }

        /// <summary>
        /// Maps a content type to preset request parameters. application/json gives JSON
        /// parameters, null or application/xml gives XML parameters, and anything else throws
        /// ArgumentException.
        /// </summary>
        private static IHttpRequestParams CreateHttpRequestParams(Uri uri, string contentType)
        {
            IHttpRequestParams requestParams;
            if (contentType == "application/json")
                requestParams = HttpRequestParams.GetJsonHttpParams();
            else if (contentType == null || contentType == "application/xml")
                requestParams = HttpRequestParams.GetXmlHttpParams();
            else
                throw new ArgumentException("contentType");
            if (uri.Scheme != "https")
                requestParams.AddCustomHeader("X-Kontur-Scheme", uri.Scheme);
            return requestParams;
        }

        private readonly IHttpConnectorBase httpConnector;
        private readonly IUserInfoAdapter userInfoAdapter;
        private readonly IOrganizationInfoAdapter organizationInfoAdapter;
        private readonly IOrganizationStatInfoAdapter organizationStatInfoAdapter;
        private readonly IHttpConnectorInvoker usersInvoker;
        private readonly IHttpConnectorInvoker adminCertsInvoker;
        private readonly IJsonSerializerWrapper jsonSerializerWrapper;

        /// <summary>
        /// Minimal XML shape for an organization element that carries only its id child element.
        /// </summary>
        [XmlRoot("organization")]
        public class ShortOrganizationInfo
        {
            [XmlElement("id")]
            public string Id { get; set; }
        }
    }
}
