/*
 * Reports a PDF reader's installation state, an executable path search and an information string.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.PDF
{
	public interface IAcrobatReader
	{
		string TryFindExePath();

		bool IsInstalled { get; }

		string Information { get; }
	}
}
