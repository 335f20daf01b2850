/*
 * Contract for reading Szv4Data and Adv11Data blocks from a document.
 */
namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    internal interface IPfr7Reader
    {
        Szv4Data ReadSzv4Data();
        Adv11Data ReadAdv11Data();
    }
}
