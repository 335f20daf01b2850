namespace Kontur.Api.Formatters.Json
{
    /// <summary>
    /// How JSON property names are made from member names (see NamingStyles).
    /// </summary>
    public enum FieldResolvingStyle
    {
        Dashed,
        Underscored,
        CamelCase
    }
}
