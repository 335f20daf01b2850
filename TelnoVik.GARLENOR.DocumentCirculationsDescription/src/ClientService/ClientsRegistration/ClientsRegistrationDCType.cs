
/*
 * Defines the client-registration circulation, named "ClientsRegistration" with a false flag. Its
 * constructor builds document and transaction type catalogues bound to this instance, and the
 * properties return them unchanged.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.ClientsRegistration
{
	public class ClientsRegistrationDCType : DCType
	{
		public ClientsRegistrationDCType()
			: base("ClientsRegistration", false)
		{
			documentTypes = new ClientsRegistrationDocumentTypes(this);
			transactionTypes = new ClientsRegistrationTransactionTypes(this);
		}

		public ClientsRegistrationDocumentTypes DocumentTypes { get { return documentTypes; } }
		public ClientsRegistrationTransactionTypes TransactionTypes { get { return transactionTypes; } }

		private ClientsRegistrationDocumentTypes documentTypes;
		private ClientsRegistrationTransactionTypes transactionTypes;
	}
}
