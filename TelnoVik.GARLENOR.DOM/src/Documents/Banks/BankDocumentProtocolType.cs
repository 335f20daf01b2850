/*
 * Outcome of a bank protocol: Positive only when its single error code is zero.
 */
namespace TelnoVik.GARLENOR.DOM.Documents.Banks
{
	public enum BankDocumentProtocolType
	{
		Positive,
		Negative,
	}
}
