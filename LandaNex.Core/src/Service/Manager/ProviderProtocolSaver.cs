/*
 * Saves a provider's check protocol for an IStatReportDC by wrapping the protocol bytes in a
 * document proxy and handing them to the report manager.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.StatReport;
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class ProviderProtocolSaver : ICheckProtocolSaver<IStatReportDC>
    {
        private readonly IStatReportDCManager dcManager;

        public ProviderProtocolSaver(IStatReportDCManager dcManager)
        {
            this.dcManager = dcManager;
        }

        public IDocument CreateAndSaveCheckProtocol(IStatReportDC dc, IDocument document, string checkProgramId, byte[] protocolContent, int? errors, int? warnings, string programName, string programVersion, ContentType protocolContentType = ContentType.Unknown)
        {
            // The protocol is stored from its raw bytes alone and stamped with the current UTC
            // time, and the document built by the manager is returned.
            return dcManager.AddProviderProtocol(dc, DocumentProxyFactory.Create(protocolContent), DateTime.UtcNow);
        }
    }
}
