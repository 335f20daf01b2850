/*
 * Token source: each NextToken call yields one token.
 */
namespace TelnoVik.GARLENOR.DOM
{
	public interface IScaner
	{
		Token NextToken();
	}
}
