/*
 * Layout kinds of a PFR document, exposed as IPFRDocument.Format.
 */
namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    public enum PfrFormat
    {
        Format4,
        Format7,
        FormatEDPFR
    }
}
