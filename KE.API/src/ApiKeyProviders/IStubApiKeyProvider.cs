namespace KE.API.ApiKeyProviders
{
    /// <summary>
    /// The key provider of the services that take no API key of their own (print service, drive).
    /// </summary>
    public interface IStubApiKeyProvider : IApiKeyProvider
    {
    }
}
