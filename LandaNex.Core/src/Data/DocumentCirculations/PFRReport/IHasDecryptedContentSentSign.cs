namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    /// <summary>
    /// Признак наличия полного комплекта документов для признания отчета доставленным
    /// </summary>
    public interface IHasDecryptedContentSentSign : IDocument
    {
        /// <summary>
        /// Settable so the flag can be raised once the decrypted content has been sent.
        /// </summary>
        bool HasDecryptedContentSent { get; set; }
    }
}
