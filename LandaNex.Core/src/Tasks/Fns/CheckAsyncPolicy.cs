/*
 * Three ways of running a check: async only, sync then async, or sync only.
 */
namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public enum CheckAsyncPolicy
    {
        AbsolutelyAsync,
        SyncThenAsync,
        AbsolutelySync
    }
}
