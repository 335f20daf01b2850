namespace KE.API.TransportObjects
{
    /// <summary>
    /// The group of docflows whose news are asked for.
    /// </summary>
    public enum ExternDocflowGroupEnum
    {
        Friendly,
        Stat,
        Ion534
    }
}
