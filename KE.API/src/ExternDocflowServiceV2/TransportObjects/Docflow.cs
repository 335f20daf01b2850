using System;
using System.Collections.Generic;
using System.Linq;

namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// A docflow the Extern API v2 created, with its transactions so far.
    /// </summary>
    public class Docflow
    {
        public Guid Id { get; set; }

        public Guid OrganizationId { get; set; }

        public string Type { get; set; }

        public List<Transaction> Transactions { get; set; } = new List<Transaction>();

        /// <summary>
        /// The first transaction of the type; its absence throws.
        /// </summary>
        public Transaction GetTransaction(string transactionType)
        {
            return Transactions.FirstOrDefault(t => t.Type == transactionType)
                   ?? throw new InvalidOperationException($"В документообороте {Id} нет транзакции '{transactionType}'");
        }
    }
}
