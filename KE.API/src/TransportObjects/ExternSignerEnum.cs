namespace KE.API.TransportObjects
{
    /// <summary>
    /// Who made a signature of a transport package document.
    /// </summary>
    public enum ExternSignerEnum
    {
        Organization,
        Chief,
        User,
        Operator,
        Provider,
        ControllingAgency,
        ControllingAgencyProvider,
        CounterParty,
        Subject,
        PFR,
        ZPI
    }
}
