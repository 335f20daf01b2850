namespace KE.API.TransportObjects
{
    /// <summary>
    /// The kind of docflow a transport package belongs to.
    /// </summary>
    public enum ExternDocFlowEnum
    {
        Fns534Report,
        EdokFNS534SVPr,
        Ion,
        Stat,
        PFRReport,
        EdoServPfr,
        FSSReport,
        Sfr
    }
}
