namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// Asking for a check: whether a warrant is to be checked (NoCheck, Need, NoNeed, NotNeedVerify). In a check's
    /// result: whether the documents need one (Yes, the same as Need; No, the same as NoNeed; or AutoNo when the service decided so itself).
    /// </summary>
    public enum CheckWarrantOption
    {
        NoCheck,
        Need,
        NoNeed,
        NotNeedVerify,
        AutoNo,
        Yes = Need,
        No = NoNeed
    }
}
