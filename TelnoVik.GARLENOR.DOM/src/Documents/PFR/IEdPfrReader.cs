/*
 * Adds reading of EdPfrData to the IPfrReader contract.
 */
namespace TelnoVik.GARLENOR.DOM.Documents.PFR
{
    internal interface IEdPfrReader : IPfrReader
    {
        EdPfrData ReadEdPfrData();
    }
}
