/*
 * Creates the service clients used to reach the server: the extern API, its V2 docflow service,
 * the abonents HTTP service, the actual abonent host getter and the web service. Every method is
 * annotated to return non-null. Methods that take an IServerAccount need only a server account,
 * while the others take an IAccount.
 */
using JetBrains.Annotations;

using KE.API.AbonentsService;
using KE.API.AbonentsService.ActualAbonentHost;
using KE.API.ExternApiService;
using KE.API.ExternDocflowServiceV2;

using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport
{
    public interface IWebTransportFactory
    {
        [NotNull]
        IExternApiService CreateExternApiService([NotNull] IAccount account);

        [NotNull]
        IExternDocflowsApiV2Service CreateExternApiV2Service(IAccount account);

        [NotNull]
        IActualAbonentHostGetter CreateActualAbonentHostGetter(IServerAccount account);

        /// <summary>
        /// The legacy SOAP web service of the account's server.
        /// </summary>
        [NotNull]
        IKEWebService CreateWebService([NotNull] IServerAccount account);

        [NotNull]
        IKEAbonentsHttpService CreateAbonentsHttpService([NotNull] IAccount account);
    }
}
