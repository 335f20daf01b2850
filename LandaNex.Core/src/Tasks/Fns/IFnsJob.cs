namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    /// <summary>
    /// A job bound to one FNS report circulation; batch jobs are built from these.
    /// </summary>
    public interface IFnsJob : IDCJob
    {
    }
}
