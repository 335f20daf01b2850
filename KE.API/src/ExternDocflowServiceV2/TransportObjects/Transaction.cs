using System;
using System.Collections.Generic;
using System.Linq;

using KE.API.Tools.Http.Xml;

namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// A transaction of a v2 docflow: its documents and links; links with the relation "generate-transaction" point
    /// at the transactions (such as a delivery notification) the client is to answer with.
    /// </summary>
    public class Transaction
    {
        public const string GenerateTransactionRelation = "generate-transaction";

        public Guid Id { get; set; }

        public Guid DocflowId { get; set; }

        public string Type { get; set; }

        public DateTime? CreationDate { get; set; }

        public List<Document> Documents { get; set; } = new List<Document>();

        public List<Link> Links { get; set; } = new List<Link>();

        /// <summary>
        /// The first document of the type, or null.
        /// </summary>
        public Document FindDocument(string documentType)
        {
            return Documents.FirstOrDefault(d => d.Type == documentType);
        }

        public IEnumerable<Link> GetGenerateTransactionLinks()
        {
            return Links.Where(l => l.Rel == GenerateTransactionRelation);
        }
    }
}
