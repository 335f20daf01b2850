/*
 * Three-way actuality result for a package: actual, not actual, or possibly actual.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.FnsGpr
{
    public enum Actuality
    {
        IsActual,
        NotActual,
        CanBeActual
    }
}
