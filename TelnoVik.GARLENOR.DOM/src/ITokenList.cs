/*
 * Token list contract: InsertNextToken reports success; values are looked up by token name.
 */
namespace TelnoVik.GARLENOR.DOM
{
	public interface ITokenList
	{
		bool InsertNextToken();
		string GetTokenValue(string tokenName);
	}
}
