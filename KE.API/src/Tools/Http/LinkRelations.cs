namespace KE.API.Tools.Http
{
    /// <summary>
    /// Names of link relations that service descriptions share; descriptions of single services add their own.
    /// </summary>
    public class LinkRelations
    {
        public const string Users = "users";
    }
}
