namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    /// <summary>
    /// Base type for attachment documents; it adds nothing to IDocument.
    /// </summary>
    public interface IAttachmentDocument : IDocument
    {
    }
}
