namespace KE.API.Tools.Json
{
    /// <summary>
    /// The JSON services whose serializer settings JsonSerializerSettingsFactory gives.
    /// </summary>
    public enum ServiceName
    {
        LandaNex,
        Rich
    }
}
