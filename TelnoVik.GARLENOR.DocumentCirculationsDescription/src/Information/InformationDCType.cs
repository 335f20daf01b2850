
/*
 * Defines the circulation named "Information" with a false flag. Its constructor creates document
 * and transaction catalogues bound to this instance, which are exposed through read-only
 * properties.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Information
{
	public class InformationDCType : DCType
	{
		public InformationDCType()
			: base("Information", false)
		{
			documentTypes = new InformationDocumentTypes(this);
			transactionTypes = new InformationTransactionTypes(this);
		}

		public InformationDocumentTypes DocumentTypes { get { return documentTypes; } }
		public InformationTransactionTypes TransactionTypes { get { return transactionTypes; } }

		private InformationDocumentTypes documentTypes;
		private InformationTransactionTypes transactionTypes;
	}
}
