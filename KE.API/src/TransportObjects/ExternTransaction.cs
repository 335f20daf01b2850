using System;
using System.Collections.Generic;
using System.Linq;

using KE.API.Tools.Http.Xml;

namespace KE.API.TransportObjects
{
    /// <summary>
    /// A transaction of a docflow: its documents and links; links with the relation "generate-transaction" point at
    /// the transactions (such as a delivery notification) the client is to answer with.
    /// </summary>
    public class ExternTransaction
    {
        public const string GenerateTransactionRelation = "generate-transaction";

        public ExternUuid Id { get; set; }

        public string Type { get; set; }

        public DateTime? Date { get; set; }

        public ExternUuidInAttribute Docflow { get; set; }

        public ExternUuidInAttribute Abonent { get; set; }

        public ExternUuidInAttribute User { get; set; }

        public ExternUuidInAttribute Organization { get; set; }

        public List<ExternDocument> Documents { get; set; } = new List<ExternDocument>();

        public List<Link> Links { get; set; } = new List<Link>();

        public IEnumerable<Link> GetGenerateTransactionLinks()
        {
            return Links.Where(l => l.Rel == GenerateTransactionRelation);
        }
    }
}
