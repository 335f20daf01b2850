namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport
{
	/// <summary>
	/// Parser subtype with no added members, a separate type from the tolerant parser interface.
	/// </summary>
	public interface IStrictStatReportDocumentParser : IStatReportDocumentParser
	{
	}
}
