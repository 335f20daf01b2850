/*
 * Carries one docflow's identifiers, type string, state and description data, transactions and
 * timestamps, and finds a transaction by id among them.
 */
using System;
using System.Linq;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models
{
    public class LandaNexDocflow
    {
        public Guid PortalUserId { get; set; }
        public Guid AbonentId { get; set; }
        public Guid UserId { get; set; }
        public Guid OrganizationId { get; set; }
        public string Type { get; set; }
        public Guid Id { get; set; }
        public LandaNexDocflowStateDescription StateDescription { get; set; }
        public LandaNexDocflowDescription Description { get; set; }
        public LandaNexTransaction[] Transactions { get; set; }
        public DateTime SendDateTime { get; set; }
        public DateTime LastChangeDateTimeUTC { get; set; }
        public string Timestamp { get; set; }

        /// <summary>
        /// Returns the first transaction whose Id equals id, scanning Transactions in array order,
        /// and throws ArgumentException naming the docflow's Type and Id and the missing id when
        /// none matches; Transactions must be set.
        /// </summary>
        [NotNull]
        public LandaNexTransaction GetFirstTransaction(Guid id)
        {
            var transaction = Transactions.FirstOrDefault(x => x.Id == id);
            if(transaction == null)
                throw new ArgumentException($"В документообороте '{Type}' с идентификатором '{Id}' отсутствует транзакция с идентификатором '{id}'");
            return transaction;
        }
    }
}
