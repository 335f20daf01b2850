/*
 * Adds nothing to SZVDocument; its internal constructor, callable only within this assembly,
 * passes both arguments unchanged to the base.
 */
namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    public class SZV41Document: SZVDocument
    {
        internal SZV41Document(Szv4Data szv4Data, CommonData commonData): base(szv4Data, commonData)
        {
        }
    }
}
