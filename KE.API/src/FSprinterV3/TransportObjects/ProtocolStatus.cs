namespace KE.API.FSprinterV3.TransportObjects
{
    /// <summary>
    /// Outcome of the receiver's protocol stamped on the printed form.
    /// </summary>
    public enum ProtocolStatus
    {
        Unknown,
        Positive,
        Negative,
        Success,
        Failed
    }
}
