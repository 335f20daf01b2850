namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
	/// <summary>
	/// Tells whether a GFV number belongs to an NDS 2015 attachment.
	/// </summary>
	public interface IGfvResolver
	{
		bool IsNds2015Attachment(int gfv);
	}
}
