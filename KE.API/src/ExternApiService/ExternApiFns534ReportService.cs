/*
 * Sends new FNS report docflows. It builds the v1 send request, posts it to the Fns534Report
 * kind's address and reads the answer as a report docflow, while transaction calls come from the
 * base class.
 */
using System;
using System.Collections.Generic;

using KE.API.TransportObjects;
using KE.API.TransportObjects.DocflowDescriptions;
using KE.API.TransportObjects.Docflows;
using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternApiService
{
    public class ExternApiFns534ReportService : ExternApiDocflowService, IExternApiFns534ReportService
    {
        internal ExternApiFns534ReportService(ExternApiJsonInvoker invoker, string docflowsHref)
            : base(invoker, docflowsHref, ExternDocFlowEnum.Fns534Report)
        {
        }

        public ExternFns534ReportDocflow SendDocflow(Guid portalUserId, AUO auo, ExternPackage package, ExternReportDescription description, string senderThumbprint,
                                                     IEnumerable<string> adminThumbprints, IEnumerable<string> groupThumbprints)
        {
            // Both thumbprint lists pass through unchanged; a null list is left out of the body.
            var request = ExternApiRequests.CreateSendDocflowRequest(auo, package, description, senderThumbprint, adminThumbprints, groupThumbprints);
            return PostDocflow<ExternFns534ReportDocflow>(portalUserId, request);
        }
    }
}
