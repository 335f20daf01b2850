namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    /// <summary>
    /// Only Executing is marked to skip the unused-member warning.
    /// </summary>
    public enum PrintStatus
    {
        None,
        // ReSharper disable once UnusedMember.Global 
        Executing,
        Completed, Failed, Loaded
    }
}
