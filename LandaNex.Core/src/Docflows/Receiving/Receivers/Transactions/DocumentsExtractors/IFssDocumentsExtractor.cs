namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Receivers.Transactions.DocumentsExtractors
{
	/// <summary>
	/// Documents extractor subtype with no added members; it differs only by type.
	/// </summary>
	public interface IFssDocumentsExtractor : IDocumentsExtractor
	{
	}
}
