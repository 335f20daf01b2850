/*
 * Fetches one transaction of a document circulation from the external API, choosing the report
 * service API by circulation type. Each call asks the web transport factory for an API service
 * bound to the account and builds an AUO from the account's abonent id, user id and the
 * organization id.
 */
using System;

using KE.API;
using KE.API.ExternDocflowServiceV2;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using KE.API.TransportObjects;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.WebTransport;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.DCApi
{
    public class DocflowService : IDocflowService
    {
        [NotNull]
        private readonly IWebTransportFactory webTransportFactory;

        public DocflowService([NotNull] IWebTransportFactory webTransportFactory)
        {
            this.webTransportFactory = webTransportFactory ?? throw new ArgumentNullException(nameof(webTransportFactory));
        }

        /// <summary>
        /// A null account throws ArgumentNullException before any service is created. The type
        /// switch routes to exactly one sub-API, and an unlisted DCType throws ArgumentException
        /// whose message includes the value.
        /// </summary>
        public Transaction GetTransaction(IAccount account, Guid organizationId, DCType dcType, Guid dcId, Guid transactionId)
        {
            if(account == null)
                throw new ArgumentNullException(nameof(account));

            // The service is requested on every call; this class caches nothing between calls.
            var apiService = webTransportFactory.CreateExternApiV2Service(account);
            var auo = new AUO(account.AbonentId, account.UserId, organizationId);
            switch(dcType)
            {
                case DCType.Fns:
                    return apiService.Fns534ReportServiceApi.GetTransaction(auo, dcId, transactionId, null);
                case DCType.Fss:
                    return apiService.Fss4ReportServiceApi.GetTransaction(auo, dcId, transactionId, null);
                case DCType.Ion:
                    return apiService.FnsIonReportServiceApi.GetTransaction(auo, dcId, transactionId, null);
                case DCType.Pfr:
                    return apiService.PfrReportServiceApi.GetTransaction(auo, dcId, transactionId, null);
                case DCType.Stat:
                    return apiService.StatReportServiceApi.GetTransaction(auo, dcId, transactionId, null);
                // This is the only branch that passes an explicit ExternDocFlowEnum value to
                // GetTransaction; every other branch passes null.
                case DCType.Fns534Submission:
                    return apiService.Fns534SubmissionServiceApi.GetTransaction(auo, dcId, transactionId, ExternDocFlowEnum.EdokFNS534SVPr);
                case DCType.Sfr:
                    return apiService.SfrReportServiceApi.GetTransaction(auo, dcId, transactionId, null);
                default:
                    throw new ArgumentException(string.Format("Неподдерживаемый тип ДО: '{0}'", dcType), nameof(dcType));
            }
        }
    }
}
