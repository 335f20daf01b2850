/*
 * Parameterless callback signature for the end of a whole execution.
 */
namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.ServicesImpl
{
    public delegate void ExecutionCompletedDelegate();
}
