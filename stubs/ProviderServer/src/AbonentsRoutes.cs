// Stands in for the provider's abonents service (KE.API's KEAbonentsHttpService): its description, the users of the sign-in
// (the accounts whose organizations name the certificate of "Authorization: auth.sid {sid}", all when none does), their
// organizations, statistics codes and permission names, and the administrators' certificates.
//   GET /abonents/                                             <collections><link rel="users"/><link rel="admin_certs"/></collections>
//   GET /abonents/users                                        <users><user><id>urn:uuid:..</id><abonent id/><mainOrganization id/>
//                                                              <link rel="organizations|organizationsStat|permissions"/></user></users>
//   GET /abonents/users/{abonentId}/{userId}/organizations     <organizations><organization><id/><abonent/><user/><details/>...
//   GET /abonents/users/{abonentId}/{userId}/organizations-stat   <organizations><organization><id/><okpo/><togs/>...
//   GET /abonents/users/{abonentId}/{userId}/permissions       {"items": [{"permission-name"}]}, the account's "permissions"
//   GET /abonents/admin-certs                                  <certificates><certificate><Content>base64</Content>...: the
//                                                              users' accounts' "adminCertificates" (base64 each)
using System;
using System.Linq;
using System.Xml.Linq;

using Newtonsoft.Json.Linq;

namespace ProviderServer
{
    public class AbonentsRoutes
    {
        public AbonentsRoutes(Store store, string baseUri)
        {
            this.store = store;
            this.baseUri = baseUri + "/abonents/";
        }

        public void Serve(Exchange x)
        {
            if(x.Method != "GET")
                return;
            if(x.Segments.Length == 1)
                ReplyXml(x, new XElement("collections", Link("users", baseUri + "users"), Link("admin_certs", baseUri + "admin-certs")));
            else if(x.Is("GET", 2) && x.Segment(1) == "users")
                lock(store.Sync)
                    ReplyXml(x, new XElement("users", store.AccountsOfSession(x).Select(User)));
            else if(x.Is("GET", 2) && x.Segment(1) == "admin-certs")
                lock(store.Sync)
                    ReplyXml(x, new XElement("certificates", store.AccountsOfSession(x).SelectMany(a => a["adminCertificates"] ?? new JArray()).Distinct(JToken.EqualityComparer)
                                                                   .Select(c => new XElement("certificate", new XElement("Content", (string)c)))));
            else if(x.Is("GET", 5) && x.Segment(1) == "users")
                ServeUser(x);
        }

        private void ServeUser(Exchange x)
        {
            var account = Guid.TryParse(x.Segment(2), out var abonentId) && Guid.TryParse(x.Segment(3), out var userId) ? store.FindAccount(abonentId, userId) : null;
            if(account == null)
            {
                x.Fail(404, "Нет пользователя " + x.Segment(3) + " абонента " + x.Segment(2));
                return;
            }
            lock(store.Sync)
            {
                var organizations = account["organizations"].Cast<JObject>().ToList();
                switch(x.Segment(4))
                {
                case "organizations":
                    ReplyXml(x, new XElement("organizations", organizations.Select(o => new XElement("organization",
                                                                                                     new XElement("id", Urn("uuid", o["id"])),
                                                                                                     Id("abonent", account["abonentId"]),
                                                                                                     Id("user", account["userId"]),
                                                                                                     Details(o)))));
                    break;
                case "organizations-stat":
                    ReplyXml(x, new XElement("organizations", organizations.Select(o => new XElement("organization",
                                                                                                     new XElement("id", Urn("uuid", o["id"])),
                                                                                                     Element("okpo", (string)o["statRequisites"]?["okpo"]),
                                                                                                     Element("togs", (string)o["statRequisites"]?["togs"])))));
                    break;
                case "permissions":
                    x.ReplyJson(new JObject {["items"] = new JArray((account["permissions"] ?? new JArray()).Select(p => new JObject {["permission-name"] = p}))});
                    break;
                }
            }
        }

        private XElement User(JObject account)
        {
            var organizations = account["organizations"].ToList();
            var main = organizations.FirstOrDefault(o => (bool?)o["isMainOrg"] == true) ?? organizations.FirstOrDefault();
            var userUri = baseUri + "users/" + Store.Id(account, "abonentId").ToString("N") + "/" + Store.Id(account, "userId").ToString("N") + "/";
            return new XElement("user",
                                new XElement("id", Urn("uuid", account["userId"])),
                                Id("abonent", account["abonentId"]),
                                Id("mainOrganization", main?["id"] ?? Guid.Empty.ToString()),
                                Link("organizations", userUri + "organizations"),
                                Link("organizationsStat", userUri + "organizations-stat"),
                                Link("permissions", userUri + "permissions"));
        }

        // OrganizationInfo's details: inn and kpp as urns, the rest as they are.
        private static XElement Details(JToken organization)
        {
            var stat = organization["statRequisites"];
            return new XElement("details",
                                Element("inn", Urn("inn", organization["inn"])),
                                Element("kpp", Urn("kpp", organization["kpp"])),
                                Element("innKppInnFl", (string)organization["innKppInnFl"]),
                                Element("fullName", (string)organization["fullName"]),
                                !(stat is JObject) ? null : new XElement("OrganizationStatRequisites", Element("Okpo", (string)stat["okpo"]), Element("Togs", (string)stat["togs"])),
                                new XElement("IsMainOrg", (bool?)organization["isMainOrg"] == true ? "true" : "false"));
        }

        private static XElement Link(string rel, string href) => new XElement("link", new XAttribute("rel", rel), new XAttribute("href", href));

        private static XElement Id(string name, JToken id) => new XElement(name, new XAttribute("id", Urn("uuid", id)));

        private static XElement Element(string name, string value) => value == null ? null : new XElement(name, value);

        private static string Urn(string kind, JToken value) => (string)value == null ? null : "urn:" + kind + ":" + (string)value;

        private static void ReplyXml(Exchange x, XElement root) => x.ReplyText(root.ToString(SaveOptions.DisableFormatting), "application/xml; charset=utf-8");

        private readonly Store store;
        private readonly string baseUri;
    }
}
