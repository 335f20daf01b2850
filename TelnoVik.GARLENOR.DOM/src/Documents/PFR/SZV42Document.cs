/*
 * Same shape as SZV41Document: no members of its own, and an assembly-internal constructor that
 * forwards both arguments to SZVDocument.
 */
namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    public class SZV42Document: SZVDocument
    {
        internal SZV42Document(Szv4Data szv4Data, CommonData commonData): base(szv4Data, commonData)
        {
        }
    }
}
