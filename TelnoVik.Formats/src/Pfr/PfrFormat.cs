/*
 * Two format choices for Pfr documents: Format4 and Format7, declared in that order.
 */
namespace TelnoVik.Formats.Pfr
{
    public enum PfrFormat
    {
        Format4,
        Format7
    }
}
