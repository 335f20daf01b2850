/*
 * Emits a single SenderInfo token whose value is the named requisites, comma-joined in the given
 * order; for example, values a and b give "a,b".
 */
using System.Xml;

namespace TelnoVik.GARLENOR.DOM
{
	public class ScanerStatisticsSenderInfo : DataScaner
	{
		public ScanerStatisticsSenderInfo(XmlElement formElement, string[] senderInfo)
		{
			string[] senderInfoToken = new string[senderInfo.Length];
			for (int i = 0; i < senderInfo.Length; i++)
				senderInfoToken[i] = GetRequisite(formElement, senderInfo[i]);

			tokens.Add(new Token("SenderInfo", string.Join(",", senderInfoToken), new InnerDataErrorSourceBuilder()));
		}
	}
}
