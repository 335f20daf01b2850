namespace KE.API.TransportObjects
{
    /// <summary>
    /// An error the Extern API answers with: its identifier (a URN such as "urn:error:docflow:not-found"), message
    /// and the session it happened in.
    /// </summary>
    public interface IExternError
    {
        string Id { get; }

        string Message { get; }

        string SessionId { get; }
    }
}
