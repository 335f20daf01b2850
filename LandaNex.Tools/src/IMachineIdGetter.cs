/*
 * Returns an identifier string for the current machine.
 */
using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public interface IMachineIdGetter
    {
        string GetMachineId();
    }
}
