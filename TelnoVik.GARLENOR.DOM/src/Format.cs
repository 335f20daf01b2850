/*
 * Two document formats: Xml and Txt.
 */
namespace TelnoVik.GARLENOR.DOM
{
	public enum Format
	{
		Xml,
		Txt,
	}
}
