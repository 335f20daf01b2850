/*
 * Otp10 generator with an empty prefix and a fixed DC type and transaction table. Codes depend on
 * the pair, so "письмо" yields 2_1 under "ПисьмоНП" but 3_1 under "ПисьмоНО".
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.Channel.FilenameGeneration
{
	public class MnsFilenameGenerator : BaseOtp10FilenameGenerator
	{
		public MnsFilenameGenerator() : base(filenamePrefix, dcTypes2Transactions)
		{
		}

		private const string filenamePrefix = "";
		/// <summary>
		/// Codes are 1-based positions: entry order sets the DC type code, and list order sets the
		/// transaction code.
		/// </summary>
		private static readonly List<KeyValuePair<string, List<string>>> dcTypes2Transactions = new List<KeyValuePair<string, List<string>>>
		{
			new KeyValuePair<string, List<string>>("Декларация", new List<string> {"декларация", "декларацияКвитанция", "протокол", "протоколКвитанция"}),
			new KeyValuePair<string, List<string>>("ПисьмоНП", new List<string> {"письмо", "извещение"}),
			new KeyValuePair<string, List<string>>("ПисьмоНО", new List<string> {"письмо", "подтверждение", "извещение"}),
			new KeyValuePair<string, List<string>>("Рассылка", new List<string> {"рассылка", "подтверждение"}),
			new KeyValuePair<string, List<string>>("ОшибкаОбработкиПакета", new List<string> {"уведомлениеОбОшибке"}),
		};
	}
}
