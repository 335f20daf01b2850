namespace KE.API.Tools.Http.Xml
{
    /// <summary>
    /// A service's description: links to its parts by relation.
    /// </summary>
    public interface IXmlServiceDescription
    {
        Link[] Links { get; }

        Link FindLink(string relation, bool strict = true);

        string GetLinkHref(string relation);
    }
}
