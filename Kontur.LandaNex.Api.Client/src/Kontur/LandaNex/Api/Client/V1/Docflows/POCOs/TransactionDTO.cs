/*
 * A transaction of a docflow. Reply is itself a TransactionDTO, so a reply can carry a reply of
 * its own.
 */
using System;

namespace Kontur.LandaNex.Api.Client.V1.Docflows.POCOs
{
    public class TransactionDTO
    {
        public Guid Id { get; set; }

        public string Type { get; set; }

        public DateTime? CreationDate { get; set; }

        public DocumentDTO[] Documents { get; set; }

        public TransactionDTO Reply { get; set; }
    }
}
