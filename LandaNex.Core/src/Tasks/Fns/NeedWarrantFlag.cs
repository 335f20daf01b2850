/*
 * Whether a warrant is required, not required, or detected automatically.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public enum NeedWarrantFlag
    {
        Need,
        NotNeed,
        DetectAutomatically
    }
}
