/*
 * Otp10 generator with the "STAT_" prefix and its own table, plus two transaction names that are
 * mapped directly and not taken from the table.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.Channel.FilenameGeneration
{
	public class StatsFilenameGenerator : BaseOtp10FilenameGenerator
	{
		public StatsFilenameGenerator() : base(filenamePrefix, dcTypes2Transactions)
		{
		}

		protected override PackageCodes FindPackageCodes(string dcType, string transactionType)
		{
			// "отчетСтат" is the fourth table entry, so code 4 agrees with the table. Transaction
			// codes 2 and 4 match the positions of "отчетИзвещение" and "протоколИзвещение", for
			// example "STAT_from_to_<guid>_4_2.zip".
			if(dcType == "отчетСтат" && transactionType == "квитанция")
				return new PackageCodes(4, 2);
			if(dcType == "отчетСтат" && transactionType == "протоколКвитанция")
				return new PackageCodes(4, 4);
			// Every other pair falls back to the table, so a pair missing from it still throws in
			// CreateArchiveFilename.
			return base.FindPackageCodes(dcType, transactionType);
		}

		private const string filenamePrefix = "STAT_";
		private static readonly List<KeyValuePair<string, List<string>>> dcTypes2Transactions = new List<KeyValuePair<string, List<string>>>
		{
			new KeyValuePair<string, List<string>>("письмоРеспондент", new List<string> {"письмо", "извещение"}),
			new KeyValuePair<string, List<string>>("письмоОрганФСГС", new List<string> {"письмо", "подтверждение", "извещение"}),
			new KeyValuePair<string, List<string>>("рассылка", new List<string> {"рассылка", "подтверждение"}),
			new KeyValuePair<string, List<string>>("отчетСтат", new List<string> {"отчет", "отчетИзвещение", "протокол", "протоколИзвещение"}),
			new KeyValuePair<string, List<string>>("ОшибкаОбработкиПакета", new List<string> {"уведомлениеОбОшибке"}),
			new KeyValuePair<string, List<string>>("РегистрацияСертификатов", new List<string> {"регистрация", "извещение"}),
		};
	}
}
