namespace Kontur.LandaNex.Api.Client.V1.AccessRights.POCOs
{
    public class AccessRightsDTO
    {
        /// <summary>
        /// This is left null when the response has no such field.
        /// </summary>
        public AccessLevel[] AccessRights { get; set; }
    }
}
