/*
 * Contract for reading the CommonData block of an EDPFR document.
 */
namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    internal interface IEdPfrCommonDataReader
    {
        CommonData ReadCommonData();
    }
}
