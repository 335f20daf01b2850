namespace KE.API.FSprinterV3.TransportObjects
{
    /// <summary>
    /// How the printed form is returned; OnPart: as one content on the drive.
    /// </summary>
    public enum ResultType
    {
        OnPart
    }
}
