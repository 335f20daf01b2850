namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
    /// <summary>
    /// Response from the authority to an information request.
    /// </summary>
    public interface IFnsIonResponseDocument : IDocument
    {
        /// <summary> Возвращает DocumentType из XML </summary>
        string DocumentType { get; }
    }
}
