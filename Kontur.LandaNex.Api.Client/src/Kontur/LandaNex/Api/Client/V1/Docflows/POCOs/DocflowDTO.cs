using System;

namespace Kontur.LandaNex.Api.Client.V1.Docflows.POCOs
{
    /// <summary>
    /// A docflow with its transactions; Type is the docflow type as a string, Timestamp the server's mark of its last change.
    /// </summary>
    public class DocflowDTO
    {
        public Guid PortalUserId { get; set; }

        public Guid AbonentId { get; set; }

        public Guid UserId { get; set; }

        public Guid OrganizationId { get; set; }

        public string Type { get; set; }

        public Guid Id { get; set; }

        public DocflowStateDescriptionDTO StateDescription { get; set; }

        public DocflowDescriptionDTO Description { get; set; }

        public TransactionDTO[] Transactions { get; set; }

        public DateTime SendDateTime { get; set; }

        public DateTime LastChangeDateTimeUTC { get; set; }

        public string Timestamp { get; set; }
    }
}
