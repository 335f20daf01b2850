// Stands in for the provider's docflow storage: one docflow as the stand-in keeps it, whichever API sent it.
using System;
using System.Collections.Generic;

namespace ProviderServer
{
    public class DocflowRecord
    {
        public Guid Id { get; set; }
        public string Kind { get; set; }           // the sending API's name of the docflow type (v1 enum name or v2 kind)
        public string LandaNexType { get; set; }   // the LandaNex API's DocflowType name
        public Guid PortalUserId { get; set; }
        public Guid AbonentId { get; set; }
        public Guid UserId { get; set; }
        public Guid OrganizationId { get; set; }
        public DateTime SendDateTime { get; set; }
        public DateTime LastChange { get; set; }
        public long Timestamp { get; set; }
        public List<TransactionRecord> Transactions { get; } = new List<TransactionRecord>();
    }

    public class TransactionRecord
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Type { get; set; }
        public DateTime Date { get; set; }
        public bool FromServer { get; set; }
        public List<DocumentRecord> Documents { get; } = new List<DocumentRecord>();
    }

    public class DocumentRecord
    {
        public Guid Id { get; set; } = Guid.NewGuid();
        public string Type { get; set; }
        public string Filename { get; set; }
        public string ContentType { get; set; }
        public string Compression { get; set; } = "None";
        public string Encryption { get; set; } = "None";
        public string ContentId { get; set; }
        public List<KeyValuePair<string, string>> Signatures { get; } = new List<KeyValuePair<string, string>>(); // signer type, content id
    }
}
