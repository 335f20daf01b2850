/*
 * Builds archive names from a prefix, sender and recipient ids, a unique GUID part, and two
 * numeric codes. The codes come from the 1-based positions of the DC type and the transaction in
 * an ordered lookup table.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.Channel.FilenameGeneration
{
	public class BaseOtp10FilenameGenerator : BaseOtpFilenameGenerator
	{
		public BaseOtp10FilenameGenerator(string filenamePrefix, List<KeyValuePair<string, List<string>>> dcTypes2Transactions)
		{
			this.filenamePrefix = filenamePrefix;
			this.dcTypes2Transactions = dcTypes2Transactions;
		}

		public override string CreateArchiveFilename(string fromId, string toId, string dcType, string transactionType)
		{
			// A DC type or transaction missing from the table yields null, which makes archive
			// naming throw.
			var packageCodes = FindPackageCodes(dcType, transactionType);
			if(packageCodes == null)
				throw new Exception(string.Format("Не удалось сформировать имя транспортного контейнера для транзакции [{0}].[{1}]", dcType, transactionType));
			// Example with MnsFilenameGenerator, "ПисьмоНО" and "подтверждение": codes 3 and 2
			// give "from_to_<32 lowercase hex>_3_2.zip".
			return string.Format("{0}{1}_{2}_{3}_{4}.zip", filenamePrefix, GetSenderRecipientFilenamePart(fromId, toId), CreateUniqueFilename(""), packageCodes.DCTypeCode, packageCodes.TransactionCode);
		}

		protected virtual PackageCodes FindPackageCodes(string dcType, string transactionType)
		{
			// Uses linear search and the first match wins, so reordering or inserting entries
			// changes the codes of every later entry.
			var dcTypeIndex = dcTypes2Transactions.FindIndex(pair => dcType == pair.Key);
			if(dcTypeIndex < 0)
				return null;
			var transactionIndex = dcTypes2Transactions[dcTypeIndex].Value.FindIndex(transaction => transactionType == transaction);
			if(transactionIndex < 0)
				return null;
			return new PackageCodes(dcTypeIndex + 1, transactionIndex + 1);
		}

		private readonly string filenamePrefix;
		private readonly List<KeyValuePair<string, List<string>>> dcTypes2Transactions;
	}
}
