/*
 * Three categories; ProtocolReader loads bank protocols with Common.
 */
namespace TelnoVik.GARLENOR.DOM
{
	public enum Category
	{
		Common,
		Syntax,
		Semantics,
	}
}
