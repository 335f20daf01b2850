/*
 * Adds sending of new FNS report docflows, with admin and group certificates.
 */
using System;
using System.Collections.Generic;

using KE.API.TransportObjects.DocflowDescriptions;
using KE.API.TransportObjects.Docflows;
using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternApiService
{
    public interface IExternApiFns534ReportService : IExternApiDocflowService
    {
        /// <summary>
        /// Either thumbprint list may be null.
        /// </summary>
        ExternFns534ReportDocflow SendDocflow(Guid portalUserId, AUO auo, ExternPackage package, ExternReportDescription description, string senderThumbprint,
                                              IEnumerable<string> adminThumbprints, IEnumerable<string> groupThumbprints);
    }
}
