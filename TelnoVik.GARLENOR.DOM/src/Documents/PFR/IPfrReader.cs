/*
 * Base reader contract returning CommonData; IEdPfrReader builds on it.
 */
namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    internal interface IPfrReader
    {
        CommonData ReadCommonData();
    }
}
