/*
 * Adds sending of new statistics report docflows to the transaction calls.
 */
using System;

using KE.API.TransportObjects.DocflowDescriptions;
using KE.API.TransportObjects.Docflows;
using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternApiService
{
    public interface IExternApiStatReportService : IExternApiDocflowService
    {
        /// <summary>
        /// Takes no thumbprint lists.
        /// </summary>
        ExternStatReportDocflow SendDocflow(Guid portalUserId, AUO auo, ExternPackage package, ExternStatReportDescription description, string senderThumbprint);
    }
}
