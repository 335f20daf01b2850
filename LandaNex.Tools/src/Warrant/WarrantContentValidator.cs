/*
 * Treats content as valid when its КНД value maps to either warrant type.
 */
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools.Warrant
{
	public static class WarrantContentValidator
	{
		public static bool IsValid(IData content)
		{
			return WarrantTypeResolver.GetWarrantType(content) != WarrantType.None;
		}
	}
}
