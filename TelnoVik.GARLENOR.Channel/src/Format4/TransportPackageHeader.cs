/*
 * Plain holder for the sender id, recipient id and type read from a transport package's
 * header.xml; the constructor accepts nulls unchecked.
 */
namespace TelnoVik.GARLENOR.Channel.Format4
{
	public class TransportPackageHeader
	{
		public TransportPackageHeader(string senderId, string recipientId, string type)
		{
			this.senderId = senderId;
			this.recipientId = recipientId;
			this.type = type;
		}

		public string SenderId { get { return senderId; } }
		public string RecipientId { get { return recipientId; } }
		public string Type { get { return type; } }

		private readonly string senderId;
		private readonly string recipientId;
		private readonly string type;
	}
}
