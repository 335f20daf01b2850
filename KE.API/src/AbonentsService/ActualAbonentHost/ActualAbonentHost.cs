/*
 * Holds the Host value read from the actual-host JSON response.
 */
namespace KE.API.AbonentsService.ActualAbonentHost
{
    internal class ActualAbonentHost
    {
        public string Host { get; set; }
    }
}
