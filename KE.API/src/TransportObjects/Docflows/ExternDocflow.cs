using System.Collections.Generic;

using KE.API.Tools.Http.Xml;

using Newtonsoft.Json;

namespace KE.API.TransportObjects.Docflows
{
    /// <summary>
    /// A docflow the Extern API v1 created: its identifier and links to its transactions, whose relations are the
    /// transaction types.
    /// </summary>
    public abstract class ExternDocflow : IExternDocflow
    {
        public ExternUuid Id { get; set; }

        public List<Link> Links { get; set; } = new List<Link>();

        [JsonIgnore]
        public ExternDocFlowEnum Type { get; set; }

        [JsonIgnore]
        public abstract string DateConfirmationTransactionName { get; }

        [JsonIgnore]
        public abstract string DateConfirmationDocumentType { get; }

        public Link GetTransationLink(string transactionType)
        {
            return Links.GetLink(transactionType);
        }
    }
}
