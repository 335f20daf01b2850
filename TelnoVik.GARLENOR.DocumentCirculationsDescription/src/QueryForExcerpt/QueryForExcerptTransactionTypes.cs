/*
 * Declares six transaction types around a query for an excerpt: the query and its signature, a
 * protocol and its signature, and the excerpt and its signature. All six use the two-argument
 * TransactionType constructor.
 */
namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.QueryForExcerpt
{
	public class QueryForExcerptTransactionTypes : TransactionTypes
	{
		public QueryForExcerptTransactionTypes(DCType dcType) : base(dcType)
		{
			QueryForExcerptSignature = new TransactionType("queryForExcerptSignature", DCType);
			// The name string differs from the field name here: the field Protocol carries
			// "queryForExcerptProtocol".
			Protocol = new TransactionType("queryForExcerptProtocol", DCType);
			Excerpt = new TransactionType("excerpt", DCType);
            QueryForExcerpt = new TransactionType("queryForExcerpt", DCType);
			ProtocolSignature = new TransactionType("queryForExcerptProtocolSignature", DCType);
			ExcerptSignature = new TransactionType("excerptSignature", DCType);
		}

		public readonly TransactionType QueryForExcerptSignature;
		public readonly TransactionType Protocol;
		public readonly TransactionType Excerpt;
		public readonly TransactionType QueryForExcerpt;
		public readonly TransactionType ProtocolSignature;
		public readonly TransactionType ExcerptSignature;
	}
}
