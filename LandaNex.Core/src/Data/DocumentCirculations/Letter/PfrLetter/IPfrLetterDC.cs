/*
 * Combines the letter base and Pfr circulation contracts, adding an optional direction and a
 * settable PfrLetterDCStatus.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter
{
    /// <summary>
    /// Письмо в ПФР
    /// </summary>
    public interface IPfrLetterDC : ILetterDCBase, IPfrDC
    {
        [CanBeNull]
        PfrLetterDirection LetterDirection { get; }
        PfrLetterDCStatus LetterStatus { get; set; }
    }
}
