/*
 * Sends new statistics report docflows to the Stat kind's address. Transaction calls come from the
 * base class.
 */
using System;

using KE.API.TransportObjects;
using KE.API.TransportObjects.DocflowDescriptions;
using KE.API.TransportObjects.Docflows;
using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternApiService
{
    public class ExternApiStatReportService : ExternApiDocflowService, IExternApiStatReportService
    {
        internal ExternApiStatReportService(ExternApiJsonInvoker invoker, string docflowsHref)
            : base(invoker, docflowsHref, ExternDocFlowEnum.Stat)
        {
        }

        public ExternStatReportDocflow SendDocflow(Guid portalUserId, AUO auo, ExternPackage package, ExternStatReportDescription description, string senderThumbprint)
        {
            // Statistics reports carry no admin or group thumbprint lists.
            var request = ExternApiRequests.CreateSendDocflowRequest(auo, package, description, senderThumbprint, null, null);
            return PostDocflow<ExternStatReportDocflow>(portalUserId, request);
        }
    }
}
