namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// Asking for a check: whether a warrant is to be checked (NoCheck, Need, NoNeed, NotNeedVerify). In a check's
    /// result: whether the documents need one (Yes, No, or AutoNo when the service decided so itself).
    /// </summary>
    public enum CheckWarrantOption
    {
        NoCheck,
        Need,
        NoNeed,
        NotNeedVerify,
        Yes,
        No,
        AutoNo
    }
}
