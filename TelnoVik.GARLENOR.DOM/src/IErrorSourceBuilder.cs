/*
 * Contract for objects that produce an ErrorSource on demand.
 */
namespace TelnoVik.GARLENOR.DOM
{
    public interface IErrorSourceBuilder
    {
        ErrorSource BuildErrorSource();
    }
}
