// Stands in for the provider's servers: their in-memory state — accounts and organizations (from the accounts file or
// told about), contents, docflows with their transactions, check and print tasks, reporting records, the packages of
// the legacy SOAP service.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Newtonsoft.Json.Linq;

namespace ProviderServer
{
    public class Store
    {
        // The accounts file: {"accounts": [{"portalUserId", "abonentId", "userId", "groupName", "organizations": [OrganizationDto],
        // "serverName" (optional: the server the abonents service names), "permissions": [name], "adminCertificates": [base64]
        // (optional, of the abonents service)}],
        // "controllingUnits": [ControllingUnitDTO], "opportunities": {name: value}, "encryptionCertificates": [{"type", "rawData"}],
        // "boxes": [{"boxId", "title"}] (of the e-document service)}
        public void Load(string accountsFile)
        {
            var root = JObject.Parse(File.ReadAllText(accountsFile));
            foreach(var account in root["accounts"] ?? new JArray())
                AddAccount((JObject)account);
            ControllingUnits = root["controllingUnits"] as JArray ?? ControllingUnits;
            Opportunities = root["opportunities"] as JObject ?? Opportunities;
            EncryptionCertificates = root["encryptionCertificates"] as JArray ?? EncryptionCertificates;
            Boxes = root["boxes"] as JArray ?? Boxes;
        }

        public JObject AddAccount(JObject account)
        {
            lock(Sync)
            {
                foreach(var name in new[] {"portalUserId", "abonentId", "userId"})
                    if(account[name] == null)
                        account[name] = Guid.NewGuid().ToString();
                if(!(account["organizations"] is JArray organizations))
                    account["organizations"] = organizations = new JArray();
                foreach(JObject organization in organizations)
                    if(organization["id"] == null)
                        organization["id"] = Guid.NewGuid().ToString();
                Accounts.Add(account);
                return account;
            }
        }

        // {portalUserId}-{abonentId}-{userId}, each in "N" form.
        public JObject FindAccount(string accountKey)
        {
            var ids = (accountKey ?? "").Split('-');
            if(ids.Length != 3 || !ids.All(x => Guid.TryParse(x, out _)))
                return null;
            lock(Sync)
                return Accounts.FirstOrDefault(a => Id(a, "portalUserId") == Guid.Parse(ids[0]) && Id(a, "abonentId") == Guid.Parse(ids[1]) && Id(a, "userId") == Guid.Parse(ids[2]));
        }

        public JObject FindAccount(Guid abonentId, Guid userId)
        {
            lock(Sync)
                return Accounts.FirstOrDefault(a => Id(a, "abonentId") == abonentId && Id(a, "userId") == userId);
        }

        // The certificate (base64) of the sign-in whose session the request names ("Authorization: auth.sid {sid}"), or null.
        public string SessionCertificate(Exchange x)
        {
            var authorization = x.Request.Headers["Authorization"] ?? "";
            lock(Sync)
                return authorization.StartsWith("auth.sid ") && Sessions.TryGetValue(authorization.Substring("auth.sid ".Length).Trim(), out var certificate) ? certificate : null;
        }

        // The accounts whose organizations name the certificate of the request's sign-in (all when none does or it names none).
        public List<JObject> AccountsOfSession(Exchange x)
        {
            var certificate = SessionCertificate(x);
            lock(Sync)
            {
                var own = Accounts.Where(a => certificate != null && a["organizations"].Any(o => (string)o["certificate"]?["rawData"] == certificate)).ToList();
                return own.Count > 0 ? own : Accounts.ToList();
            }
        }

        public static Guid Id(JToken item, string name) => Guid.TryParse((string)item[name], out var id) ? id : Guid.Empty;

        public static JObject FindOrganization(JObject account, Guid organizationId)
        {
            return account["organizations"].Cast<JObject>().FirstOrDefault(o => Id(o, "id") == organizationId);
        }

        public string PutContent(byte[] content, string id = null)
        {
            id = id ?? Guid.NewGuid().ToString();
            lock(Sync)
                Contents[id] = content;
            return id;
        }

        public byte[] GetContent(string id)
        {
            lock(Sync)
                return id != null && Contents.TryGetValue(id, out var content) ? content : null;
        }

        public DocflowRecord FindDocflow(Guid id)
        {
            lock(Sync)
                return Docflows.FirstOrDefault(d => d.Id == id);
        }

        public DocflowRecord AddDocflow(DocflowRecord docflow)
        {
            lock(Sync)
            {
                docflow.Timestamp = ++lastTimestamp;
                Docflows.Add(docflow);
            }
            return docflow;
        }

        public void Touch(DocflowRecord docflow)
        {
            lock(Sync)
            {
                docflow.LastChange = DateTime.UtcNow;
                docflow.Timestamp = ++lastTimestamp;
            }
        }

        public readonly object Sync = new object();
        public readonly List<JObject> Accounts = new List<JObject>();
        public JArray ControllingUnits = new JArray();
        public JObject Opportunities = new JObject();
        public JArray EncryptionCertificates = new JArray();
        public JArray Boxes = new JArray();
        public readonly Dictionary<string, byte[]> Contents = new Dictionary<string, byte[]>();
        public readonly List<DocflowRecord> Docflows = new List<DocflowRecord>();
        public readonly Dictionary<Guid, JObject> CheckTasks = new Dictionary<Guid, JObject>();
        public readonly Dictionary<Guid, JObject> PrintTasks = new Dictionary<Guid, JObject>();
        public readonly Dictionary<Guid, Dictionary<string, string>> DocflowMeta = new Dictionary<Guid, Dictionary<string, string>>();
        public readonly Dictionary<Guid, byte[]> DecryptedContents = new Dictionary<Guid, byte[]>();
        public readonly List<JObject> ReportingRecords = new List<JObject>();
        public readonly Dictionary<string, string> Sessions = new Dictionary<string, string>(); // sid -> certificate (base64)
        public readonly List<LegacyPackage> LegacyPackages = new List<LegacyPackage>();
        private long lastTimestamp;
    }
}
